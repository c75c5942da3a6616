/*
 * Runs a gacha screen paid for with free tickets or stored experience points, plus a rewarded ad
 * that grants experience. StartGache checks that the balance is enough, and EggCreate spends it
 * and starts GachaResult. OnTriggerEnter2D counts contacts with objects tagged "Spear" to tell
 * when a single or ten-draw run has finished. GotGacha reads the balances back from PlayerPrefs
 * and shows the retry buttons. Ticket and experience counts are kept both in fields and in
 * PlayerPrefs, and several steps read them again or write them back to keep the two in step.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GachaGameController : MonoBehaviour {

	public AudioClip clip;

	public StaminaManager staminaObj;

	public GachaResult gachaResult;

	Vector2 gachaResultStartPos;

	int tenGachaCount;

	public Canvas NoExpCanvas;
	public GameObject silverEffect;
	public GameObject goldEffect;
	public GameObject rainbowEffect;

	public Button BackButton;
	public Button RetryButton;
	public Button RetryTenButton;

	public Text TicketCountText;

	bool isHit;
	bool isPlaying;
	bool isTenCountGacha;
	int totalExp;

	int gachaFreeTicket;

	public Canvas AdResultCanvas;
	public Text AdResultText;

	// Use this for initialization
	void Start () {

		SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);

		isTenCountGacha = AllGameDifinition.isTenCountGacha;
		gachaResultStartPos = gachaResult.gameObject.transform.position;

		BackButton.gameObject.SetActive(true);
		RetryButton.gameObject.SetActive(false);
		RetryTenButton.gameObject.SetActive(false);

		totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);

		gachaFreeTicket = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
		TicketCountText.text = "x  " + gachaFreeTicket.ToString();
	}

	/// <summary>
	/// ガチャを回せるスタミナが残っているかチェック
	/// </summary>
	/// <returns><c>true</c>, if gache was started, <c>false</c> otherwise.</returns>
	public bool StartGache()
	{

		// Read again here so that tickets changed elsewhere since Start are counted.
		gachaFreeTicket = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);

		// A ten-draw needs tickets × 300 + exp of at least 3000; four tickets and 1800 exp, for
		// example, just pass. A single draw needs one ticket or 300 exp. If the check fails,
		// NoExpCanvas opens.
		if (isTenCountGacha) {
			if ((gachaFreeTicket * 300) + 
			    totalExp < 3000) {
				NoExpCanvas.gameObject.SetActive(true);
				return false;
			}
		}else {
			if(gachaFreeTicket == 0  && 
			   totalExp < 300) {
				NoExpCanvas.gameObject.SetActive(true);
				return false;
			}
		}

		return true;
	}

	public bool IsPlaying()
	{
		return isPlaying;
	}

	/// <summary>
	/// ガチャの挙動開始
	/// </summary>
	public void EggCreate()
	{
		isPlaying = true;

		gachaFreeTicket = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);

		if (isTenCountGacha) {
			// Each of the ten draws uses a ticket while any are left, then 300 exp. Four tickets
			// and 1800 exp end at 0 tickets and 0 exp.
			for(int i = 1; i <= 10; i++) {
				_gainGachaPoint();
			}	
		}else {
			_gainGachaPoint();
		}

		// Both balances are written after all draws, so PlayerPrefs gets one update per run rather
		// than one per draw.
		PlayerPrefs.SetInt(Constants.gachaFreeTicketCount, gachaFreeTicket);
		PlayerPrefs.SetInt(Constants.totalExpRemain, totalExp);

		// Sets the gacha mission flag the first time a draw is made.
		if (PlayerPrefs.GetInt(Constants.missionGachaPlay, 0) != 1) {
			PlayerPrefs.SetInt(Constants.missionGachaPlay, 1);
		}

		// The navigation and retry buttons stay hidden while the result plays. GotGacha shows them
		// again.
		BackButton.gameObject.SetActive(false);
		RetryButton.gameObject.SetActive(false);
		RetryTenButton.gameObject.SetActive(false);
		gachaResult.StartGachaResult(isTenCountGacha);
	}

	void _gainGachaPoint()
	{
		if (gachaFreeTicket > 0) {
			gachaFreeTicket = gachaFreeTicket - 1;
			TicketCountText.text = "x  " + gachaFreeTicket.ToString();

		}else {			
			totalExp -= 300;
			staminaObj.SetTotalExp(totalExp);
		}
		
	}

	/// <summary>
	/// ガチャの結果による演出処理
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetEffect(int type){
		// Types 1 to 3 each turn on one effect and turn off the other two. Any other value leaves
		// the effects as they were.
		switch (type) {
		case 1:
			silverEffect.SetActive(true);
			goldEffect.SetActive(false);
			rainbowEffect.SetActive(false);
			break;
		case 2:
			silverEffect.SetActive(false);
			goldEffect.SetActive(true);
			rainbowEffect.SetActive(false);
			break;
		case 3:
			silverEffect.SetActive(false);
			goldEffect.SetActive(false);
			rainbowEffect.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// ガチャ終了後の処理
	/// </summary>
	/// <param name="canStepUp">If set to <c>true</c> can step up.</param>
	public void GotGacha(bool canStepUp)
	{

		totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
		gachaFreeTicket = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
		staminaObj.SetTotalExp(totalExp);
		TicketCountText.text = "x  " + gachaFreeTicket.ToString();

		BackButton.gameObject.SetActive(true);
		RetryButton.gameObject.SetActive(true);
		RetryTenButton.gameObject.SetActive(true);
	}

	public void BackToMenu()
	{
		// The Loading scene gets a one-entry play list before it loads.
		AllGameDifinition.playList = new int[1];
		AllGameDifinition.playList[0] = 51;
		SceneManager.LoadScene("Loading");
	}
	
	/// <summary>
	/// 広告表示処理
	/// </summary>
	public void ShowAd(){
		// Does nothing if no ad is ready. The outcome arrives later through HandleShowResult.
		if (Advertisement.IsReady()) {
			NoExpCanvas.gameObject.SetActive(false);
			AdResultCanvas.gameObject.SetActive(false);

			var  options = new ShowOptions(); 
			options.resultCallback = HandleShowResult;

			Advertisement.Show("rewardedVideo", options); 
		}
	}
	
	private void HandleShowResult (ShowResult result) { 
		AdResultCanvas.gameObject.SetActive(true);

		switch (result) 
		{ 
		case ShowResult.Finished: 
			Debug.Log ("The ad was successfully shown."); 
			AdResultText.text = "500 Exp Get !!";

			// Only a fully watched ad adds 500 exp, and it is saved to PlayerPrefs straight away.
			totalExp += 500;
			staminaObj.SetTotalExp(totalExp);

			PlayerPrefs.SetInt(Constants.totalExpRemain, totalExp);
			break; 
			
		case ShowResult.Skipped: 
			Debug.Log ("The ad was skipped before reaching the end."); 
			AdResultText.text = "You can get points if you see it to the end";
			break; 
			
		case ShowResult.Failed: 
			Debug.LogError ("The ad failed to be shown."); 
			AdResultText.text = "The viewing failed. Please try again";
			break; 
		}
			
	}
	
	public void CloseAdResultCanvas()
	{
		AdResultCanvas.gameObject.SetActive(false);
	}

	public void RetryGacha(bool flag)
	{
		// LoadScene finishes at the end of the frame, so the flag set on the next line is already
		// in place when the reloaded scene's Start reads it.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		AllGameDifinition.isTenCountGacha = flag;
	}
	
	/// <summary>
	/// サッカー画面へ戻る
	/// </summary>
	public void GoSoccer()
	{
		// Forces portrait first, then allows auto-rotation limited to the two portrait directions.
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		AllGameDifinition.playList = new int[1];
		AllGameDifinition.playList[0] = 53;
		SceneManager.LoadScene("Loading");
	}

	/// <summary>
	/// isHit ends counting once a run has finished. In a ten-draw, each of the first nine hits
	/// removes gravity, moves GachaResult back to its start position and plays it again. The tenth
	/// hit, where tenGachaCount reaches 10, finishes the run.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{		
		// ショットボールに当たったら結果が出たとみなす
		if (!isHit && other.tag == "Spear") {
			if (isTenCountGacha) {

				tenGachaCount++;

				if (tenGachaCount < 10) {
					gachaResult.GetComponent<Rigidbody2D>().gravityScale = 0;
					gachaResult.gameObject.transform.position = gachaResultStartPos;
					gachaResult.StartGachaResult(true);
				} else {

					Debug.Log("ten gacha finish");
					isHit = true;
					gachaResult.HitGachaTrigger(true);
				}
			}else {
				Debug.Log("single gacha finish");
				isHit = true;
				gachaResult.HitGachaTrigger(false);
			}
		}
	}
}
