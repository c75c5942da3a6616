/*
 * Runs a sprint race against FourRunningEnemyPlayer in order: countdown, false-start check, timed
 * run, result. Update counts down countDownTime and starts the race. After that, with canStart
 * true, it shows the elapsed time and both runners' speeds. Input comes through RunButtonClick and
 * StopTimingSlider. A press before the start counts as a false start; after the start, presses go
 * to the player and to PlayerRun. PlayerGoal and PlayerStop set the goal status and record the
 * finish time, which _setBestScore compares with the record kept in PlayerPrefs. The status field
 * moves from ready through countDown and start to goal, and canStart separates the countdown from
 * the run itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FourRunningGameController : MonoBehaviour {

	enum GameStatus
	{
		ready,
		countDown,
		start,
		goal,
	}		
			
	public GameObject playerObj;
	FourRunningPlayer player;
	PlayerRun commonRun;

	public FourRunningEnemyPlayer enemy;

	GameStatus status;

	bool isBestUpdate;

	int flyingCount;

	public Image FlyingOneImage;
	public Image FlyingTwoImage;
	public Image FlyingThreeImage;

	bool displayFlyingCount3;
	bool displayFlyingCount2;
	bool displayFlyingCount1;

	public Button startButton;
	public Text bestScoreUpdateText;
	public Text startCountDownText;
	public Text niceStartText;
	public Text startFaultText;
	public Text resultText;
	public Text passTimeText;
	public Text bestTimeText;
	public Text runTimeText;
	public Text totalPointText;
	public Text totalBestPointText;
	public Text playerSpeedText;
	public Text enemySpeedText;

	float countDownTime;
	int countDownIntTime;

	DateTime startTime;
	TimeSpan pastTime;
	TimeSpan goalPastTime;

	int goalTIme;
	int goalMsecTime;

	int bestTimeSec;
	int bestTimeMsec;

	bool canStart;
	int clickCount;

	float goalPosX;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

		// GetKey stays true while the key is held. On platforms other than Android and iPhone,
		// holding P therefore calls RunButtonClick on every frame.
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.IPhonePlayer &&
			Input.GetKey("p")) {
			RunButtonClick();
		}

		// Once the goal is reached, Update only refreshes the final time text.
		if (status == GameStatus.goal) {
			_setGoalTime();
			_judgeNextStage();
			return;
		}

		if (status != GameStatus.countDown &&
		    status != GameStatus.start) {
			return;
		}

		if (!canStart) {
			// countDownTime starts at 4 and is cut to an int. "3" shows after one second, while
			// the value is 3.x. At 0.98, for example, the int becomes 0 and the race starts. Each
			// display flag lets its digit appear once, even though the int stays the same for many
			// frames.
			countDownTime -= Time.deltaTime;
			countDownIntTime = (int)countDownTime;

			if (displayFlyingCount3 &&
			    countDownIntTime == 3) {
				startCountDownText.text = "3";
				displayFlyingCount3 = false;
				StartCoroutine(RemoveCountDownText());
			} else if (displayFlyingCount2 &&
			           countDownIntTime == 2) {
				startCountDownText.text = "2";
				displayFlyingCount2 = false;
				StartCoroutine(RemoveCountDownText());
			} else if (displayFlyingCount1 &&
			           countDownIntTime == 1) {
				startCountDownText.text = "1";
				displayFlyingCount1 = false;
				StartCoroutine(RemoveCountDownText());
			}

			if (countDownIntTime <= 0) {		
				countDownIntTime = 0;
				canStart = true;
				
				status = GameStatus.start;				
				// Start of the race clock. The elapsed time, the finish time and the 300 ms
				// reaction check in _rocketStart are all measured from here.
				startTime = DateTime.Now;
				commonRun.SetRunningStatus(true);
				enemy.EnemyStart();

				startCountDownText.text = "START";
				StartCoroutine(RemoveCountDownText());
			}		
	
			return;
		}

		// The Seconds field holds only the seconds part of the span. _setGoalTime makes up for
		// runs that pass one minute.
		pastTime = DateTime.Now - startTime;
		runTimeText.text = pastTime.Seconds.ToString() + " sec "+ 
							pastTime.Milliseconds.ToString();

		playerSpeedText.text = player.GetSpeed().ToString("F3");
		enemySpeedText.text = enemy.GetEnemySpeed().ToString("F3");
	}

	/// <summary>
	/// スタート情報を初期設定
	/// </summary>
	void _setStartInfo()
	{
		clickCount = 0;
	}

	void _setGoalTime()
	{
		// When Minutes is above zero, 60 is added to the seconds. A run of 1 min 5 s 230 ms, for
		// example, shows as "65 sec 230".
		if (pastTime.Minutes > 0) {
			runTimeText.text = (60 + pastTime.Seconds).ToString() + " sec " +
								pastTime.Milliseconds.ToString();
		} else {
			runTimeText.text = pastTime.Seconds.ToString() + " sec " +
								pastTime.Milliseconds.ToString();
		}

	}

	/// <summary>
	/// フィールド生成
	/// </summary>
	void _createField(){

		// Lays 101 tiles, for i from 0 to 100, every 10 units starting at x = 10. Tile 58 gets the
		// last-spurt object and tile 64 the goal object, so goalPosX is 650.
		var _grassObj = ResourceCache.Load("Running/groundObj");
		var _grassLastSpurtObj = ResourceCache.Load("Running/groundLastSpurtObj");
		var _grassGoalObj = ResourceCache.Load("Running/groundGoalObj");
		
		Vector3 groundPos = new Vector3(0, 1.51f,0);

		int groundCount = 100;

		int goalPos = 64;
		int lastSpurtPos = 58;
		
		for(int i = 0; i <= groundCount; i++ )
		{
			groundPos.x += 10;
			
			if (i == goalPos) {
				goalPosX = groundPos.x;
				Instantiate(_grassGoalObj, groundPos, Quaternion.identity);
				continue;
			} 
					
			if(i == lastSpurtPos) {
				Instantiate(_grassLastSpurtObj, groundPos, Quaternion.identity);
				continue;
			}

			Instantiate(_grassObj, groundPos, Quaternion.identity);
		}

		_setMeterObj(goalPosX);
	}

	void _setMeterObj(float goalPosX){
	}

	/// <summary>
	/// デフォルトのUIのActive状態を設定
	/// </summary>
	void _setDefaultUi()
	{
		bestScoreUpdateText.gameObject.SetActive(false);
		startCountDownText.gameObject.SetActive(false);
		niceStartText.gameObject.SetActive(false);
		startFaultText.gameObject.SetActive(false);
		resultText.gameObject.SetActive(false);

		// Sets pastTime to a span of about zero, so the time text starts from nothing.
		pastTime = DateTime.Now - DateTime.Now;
	}

	void _getPassTime()
	{

	}

	void _getBestScore()
	{
		// With no saved record, the defaults 99 s and 999 ms apply, so the first recorded run
		// under 99 seconds beats it.
		bestTimeSec = PlayerPrefs.GetInt(Constants.fourRunningBestScoreSecKey, 99);
		bestTimeMsec = PlayerPrefs.GetInt(Constants.fourRunningBestScoreMsecKey, 999);

		bestTimeText.text = bestTimeSec.ToString("00") + " sec " + bestTimeMsec.ToString("000");
	}

	void _getTotalPoint()
	{
		totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
	}

	void _setCountDownStatus()
	{
		countDownTime = 4;
		flyingCount = 0;
		displayFlyingCount3 = true;
		displayFlyingCount2 = true;
		displayFlyingCount1 = true;
	}

	/// <summary>
	/// Each false start adds one to flyingCount. It also sets status back to ready and canStart to
	/// false, so presses are ignored until CountDownStart runs again.
	/// </summary>
	void _setFlyingCount()
	{

		flyingCount++;
		canStart = false;
		status = GameStatus.ready;
		countDownTime = 4;

		player.FlyingAction();

		startFaultText.gameObject.SetActive(true);

		// The first and second faults show "fault" for one second and then restart the countdown.
		// The third shows the final message and does not restart.
		if (flyingCount != 3) {
			startFaultText.text = "fault";
			StartCoroutine(RemoveStartFaultText());
		} else {
			startFaultText.text = "Oh my god ...";

			_judgeNextStage();
		}

		// flyingCount is never reset by RestartGame, so the three images turn red one after
		// another across restarts.
		switch (flyingCount) {
		case 1 :
			FlyingOneImage.color = Color.red;
			RestartGame();
			break;
		case 2 :
			FlyingTwoImage.color = Color.red;
			RestartGame();
			break;
		case 3 :
			FlyingThreeImage.color = Color.red;
			break;
		}
	}

	IEnumerator RemoveStartFaultText()
	{
		yield return new WaitForSeconds(1);
		startFaultText.gameObject.SetActive(false);
		startFaultText.text = string.Empty;
	}

	/// <summary>
	/// Puts the enemy back, rearms the countdown and its digit flags, and shows the start button
	/// again so the player can begin another attempt.
	/// </summary>
	void RestartGame()
	{
		enemy.EnemeyRestart();

		countDownTime = 4;
		countDownIntTime = 4;
		displayFlyingCount3 = true;
		displayFlyingCount2 = true;
		displayFlyingCount1 = true;
			
		startButton.gameObject.SetActive(true);
		startCountDownText.gameObject.SetActive(false);
	}


	IEnumerator RetryStart()
	{
		yield return new WaitForSeconds(1);

		RestartGame();
	}

	/// <summary>
	/// タイトルへ
	/// </summary>
	/// <returns>The title.</returns>
	IEnumerator GoTitle()
	{
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene("Ground");
	}

	/// <summary>
	/// 3,2,1 のテキストを除外
	/// </summary>
	/// <returns>The count down text.</returns>
	IEnumerator RemoveCountDownText()
	{
		// Only clears the text. The text object stays active until _setDefaultUi or RestartGame
		// hides it.
		yield return new WaitForSeconds(0.5f);
		startCountDownText.text = string.Empty;
	}

	/// <summary>
	/// FourRunningPlayer sends this by SendMessage once its walk to the start line ends. Until
	/// then, status stays ready and input is ignored.
	/// </summary>
	public void CountDownStart()
	{
		Debug.Log ("CountDownStart");
		status = GameStatus.countDown;
		startCountDownText.gameObject.SetActive(true);

		commonRun.setRunType();

		player.CountDownStart();
	}

	void NiceStart()
	{
		niceStartText.gameObject.SetActive(true);
		niceStartText.text = "Nice Start !";

		StartCoroutine(RemoveNiceStartText());
	}

	IEnumerator RemoveNiceStartText()
	{
		yield return new WaitForSeconds(1);
		niceStartText.text = string.Empty;
		niceStartText.gameObject.SetActive(false);
	}

	/// <summary>
	/// ゲームスタート
	/// </summary>
	public void GameStart(){		
		startButton.gameObject.SetActive(false);
		player.setStartPosition();
	}

	/// <summary>
	/// ゲームスタート
	/// </summary>
	public void RunningStart()
	{
		status = GameStatus.start;
		clickCount = 0;
	}

	/// <summary>
	/// 連打
	/// </summary>
	public void RunButtonClick()
	{
		// Presses in the ready state do nothing. During the countdown, canStart is false, so a
		// press counts as a false start. After the start, the first press is the first step and
		// rocket start, and later presses go to PlayerRun.
		if (status == GameStatus.ready) {
			return;
		}

		if (!canStart) {
			_setFlyingCount();
			return;
		}

		clickCount++;
		
		if (clickCount == 1) {
			player.RunFirstStep();
			_rocketStart();
		}else {
			commonRun.RunningClick();
		}
	}
	
	/// <summary>
	/// 100m連続走行でストップ
	/// </summary>
	public void StopTimingSlider()
	{

		// Works like RunButtonClick but also ignores presses after the goal. Later presses go to
		// RunningTimingRun.
		if (status == GameStatus.ready || status == GameStatus.goal) {
			return;
		}
		if (!canStart) {
			_setFlyingCount();
			return;
		}
		
		clickCount++;
		
		if (clickCount == 1) {
			player.RunFirstStep();
			_rocketStart();
		}else {
			commonRun.RunningTimingRun();
		}
	}

	/// <summary>
	/// スタート時のロケットの加速度
	/// </summary>
	void _rocketStart()
	{
		// Reaction is measured from startTime. A press 250 ms after START gives RocketStart(700)
		// and the Nice Start text, while a press 400 ms after gives RocketStart(100).
		var clickTime = DateTime.Now;

		// スタートから300ms以内の場合はNice Start
		if (clickTime <= startTime.AddMilliseconds(300)) {
			NiceStart();
			commonRun.RocketStart(700);
			return;
		}

		commonRun.RocketStart(100);
	}
	
	/// <summary>
	/// ゴール判定
	/// </summary>
	public void PlayerGoal(int result)
	{
		// A result of 1 is a player win and 2 is a loss. Only a loss records goalPastTime and sets
		// the goal status here. Outside training, the best-time check runs for either result,
		// using whatever goalPastTime holds at that point.
		if (result == 2) {
			goalPastTime = DateTime.Now - startTime;
		}
		if (!AllGameDifinition.trainingFlag) {
			_setBestScore();
		}

		if (result == 1) {
			_setResultText("You win !");
			player.PlayerWin();
			enemy.EnemyLose();
		} else if (result == 2) {
			status = GameStatus.goal;
			_setResultText("You lose ...");
			player.PlayerLose();
			enemy.EnemyWin();
			_judgeNextStage();
		}

	}

	/// <summary>
	/// プレイヤーのストップ
	/// </summary>
	public void PlayerStop()
	{
		// Stops the player and PlayerRun, fixes the finish time, and moves status to goal so
		// Update shows only the final time.
		player.PlayerStop ();
		commonRun.SetRunningStatus(false);
		goalPastTime = DateTime.Now - startTime;
		status = GameStatus.goal;
	}

	/// <summary>
	/// エネミーのストップ
	/// </summary>
	public void EnemyStop()
	{
		enemy.EnemyStop ();
	}

	public void LastSpurt()
	{
		// Uses the best-score banner to show the last-spurt message for two seconds.
		bestScoreUpdateText.gameObject.SetActive(true);
		bestScoreUpdateText.text = "Last Spurt !!";
		StartCoroutine(RemoveBestScoreUpdateText());

		player.LastSpurt();
	}

	void _setResultText(string value)
	{
		resultText.gameObject.SetActive(true);
		resultText.text = value;
	}
	
	/// <summary>
	/// ベストスコアが更新されていればセット
	/// </summary>
	void _setBestScore()
	{
		Debug.Log("bestTimeSec : " + bestTimeSec);
		Debug.Log("bestTimeMsec : " + bestTimeMsec);

		Debug.Log ("goalPastTime : " + goalPastTime);

		// 1秒単位
		if (bestTimeSec > goalPastTime.Seconds || 
		    				// ミリ秒の場合は、記録の秒数と一致している場合のみ
		    (bestTimeSec == goalPastTime.Seconds && bestTimeMsec > goalPastTime.Milliseconds)){
			
			// Reached when the run beats the record. With a record of 12 s 500 ms, a run of 12 s
			// 430 ms passes by milliseconds and 11 s 900 ms passes by seconds, while 13 s 000 ms
			// does not.
			Debug.Log("running best update");
			bestScoreUpdateText.text = "Congratulations! Besc Score.";
			isBestUpdate = true;
			
			// The record is kept as two ints, the seconds part and the milliseconds part. Minutes
			// are not stored.
			PlayerPrefs.SetInt(Constants.fourRunningBestScoreSecKey, goalPastTime.Seconds);
			PlayerPrefs.SetInt(Constants.fourRunningBestScoreMsecKey, goalPastTime.Milliseconds);
			PlayerPrefs.Save();
		}
	}

	void _judgeNextStage()
	{
	}
	
	void _setTotalPoint()
	{
	}

	IEnumerator RemoveBestScoreUpdateText()
	{
		// The banner stays up for two seconds, then is cleared and hidden.
		yield return new WaitForSeconds(2);
		bestScoreUpdateText.text = string.Empty;
		bestScoreUpdateText.gameObject.SetActive(false);
	}
}
