using UnityEngine;

/// <summary>
/// ゴールのトリガークラス
/// </summary>
public class SoccerGoalTrigger : MonoBehaviour {
	/// <summary>
	/// ゴールの分類 ( 1 = 上, 2 = 中, 3 = 下 )
	/// </summary>
	public int goalType;
	/// <summary>
	/// ゲームコントローラー
	/// </summary>
	public SoccerGameController gameController;
	/// <summary>
	/// ターゲットゴールタイプ
	/// </summary>
	private int targetGoalType;
	/// <summary>
	/// ゴールフラグ
	/// </summary>
	private bool isGoal;

	/// <summary>
	/// ゴールの初期化処理
	/// </summary>
	public void ResetGoalTrigger () {
		targetGoalType = 0;
		isGoal = false;
	}

	/// <summary>
	/// 対象のタイプを更新
	/// </summary>
	/// <param name="type">ゴールのタイプ（1～3）</param>
	public void SetTargetGoalType (int type) {
		targetGoalType = type;
	}

	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D(Collider2D other) {
    if ((goalType == targetGoalType) && !isGoal && (other.tag == "Player")) {
			isGoal = true;
      other.GetComponent<SoccerBall>().GetGoal();
      gameController.GetGoal();
    }
	}
}
