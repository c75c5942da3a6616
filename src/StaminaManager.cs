/*
 * Keeps the player's stamina and shows it with the experience points left to spend. Stamina runs
 * from 0 to maxStamina; a single event spends one, ads and items give it back, and while it is
 * below the maximum one point comes back every recoverTime seconds of game time. The value and the
 * seconds left to the next point live in AllGameDifinition (999 = not set yet, which starts full),
 * so they carry over between the scenes that hold a StaminaManager. The experience text shows
 * TOTAL_EXP_REMAIN, the points left over for level-ups and the gacha.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaManager : MonoBehaviour {

	// スタミナの最大値
	private const int maxStamina = 5;
	// スタミナが１回復するまでの時間（秒）
	private const int recoverTime = 300;

	// スタミナ表示
	public Text staminaText;
	// 次の回復までの時間表示
	public Text staminaTimeText;
	// 余剰経験値表示
	public Text expText;

	// １秒未満の経過時間
	private float elapsedTime;

	void Awake () {
		// 初回はスタミナ満タンから
		if (AllGameDifinition.nowStaminaValue == 999) {
			AllGameDifinition.nowStaminaValue = maxStamina;
		}
		if (AllGameDifinition.restStaminaTime == 999) {
			AllGameDifinition.restStaminaTime = recoverTime;
		}
	}

	void Start () {
		_refreshStaminaText();
		RefreshExpText();
	}

	void Update () {
		// 満タンの時は回復しない
		if (AllGameDifinition.nowStaminaValue >= maxStamina) {
			return;
		}
		elapsedTime += Time.deltaTime;
		if (elapsedTime < 1f) {
			return;
		}
		elapsedTime -= 1f;
		AllGameDifinition.restStaminaTime--;
		if (AllGameDifinition.restStaminaTime <= 0) {
			AllGameDifinition.nowStaminaValue++;
			AllGameDifinition.restStaminaTime = recoverTime;
		}
		_refreshStaminaText();
	}

	/// <summary>
	/// スタミナを使う。足りない時は使わずに false を返す
	/// </summary>
	public bool spendStamina(int value) {
		if (AllGameDifinition.nowStaminaValue < value) {
			return false;
		}
		// 満タンから減った時に回復時間を数え始める
		if (AllGameDifinition.nowStaminaValue >= maxStamina) {
			AllGameDifinition.restStaminaTime = recoverTime;
			elapsedTime = 0f;
		}
		AllGameDifinition.nowStaminaValue -= value;
		_refreshStaminaText();
		return true;
	}

	/// <summary>
	/// スタミナを回復する（最大値まで）
	/// </summary>
	public void recoverStamina(int value) {
		AllGameDifinition.nowStaminaValue += value;
		if (AllGameDifinition.nowStaminaValue > maxStamina) {
			AllGameDifinition.nowStaminaValue = maxStamina;
		}
		_refreshStaminaText();
	}

	/// <summary>
	/// スタミナを全回復する
	/// </summary>
	public void recoverMax() {
		AllGameDifinition.nowStaminaValue = maxStamina;
		_refreshStaminaText();
	}

	/// <summary>
	/// 余剰経験値を表示する
	/// </summary>
	public void SetTotalExp(int exp) {
		expText.text = exp.ToString();
	}

	/// <summary>
	/// 保存されている余剰経験値を表示し直す
	/// </summary>
	public void RefreshExpText() {
		SetTotalExp(PlayerPrefs.GetInt(Constants.totalExpRemain, 0));
	}

	private void _refreshStaminaText() {
		staminaText.text = AllGameDifinition.nowStaminaValue + " / " + maxStamina;
		if (AllGameDifinition.nowStaminaValue >= maxStamina) {
			staminaTimeText.text = "MAX";
		} else {
			int rest = AllGameDifinition.restStaminaTime;
			staminaTimeText.text = (rest / 60).ToString("00") + ":" + (rest % 60).ToString("00");
		}
	}
}
