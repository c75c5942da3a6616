/*
 * Runs one hurdle race against a computer runner: it builds the track from resource prefabs,
 * counts down in Update, sends button, timing-slider and alternating-tap input to the player's run
 * component, and scores the finish. Status moves through ready, countDown, start and goal. Input
 * handlers ignore ready, treat any input before canStart turns true as a false start, and Update
 * only ticks during countDown and start. Pausing parks the status in ready and shifts startTime on
 * resume. At the goal the time is checked against the stored best and the pass time, points and
 * decathlon totals are added, ranking data is sent when a record improves, and the StageController
 * is told to complete the stage or end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class HurdleGameController : MonoBehaviour {
	public AudioClip clip;
	public GameObject playerObj;
	private HurdlePlayer player;
	private PlayerRun commonRun;

	public HurdleEnemyPlayer enemy;

	private enum GameStatus {
		ready,
		countDown,
		start,
		goal
	}
	/// <summary>
	/// Current phase; every input handler and Update branch on it, and ready is also the paused
	/// state.
	/// </summary>
	private GameStatus status;
	/// <summary>
	/// Phase saved by OpenPauseCanvas so ClosePauseCanvas can put it back.
	/// </summary>
	private GameStatus pausedStatus;

	private bool isBestUpdate;
	private bool isDecathlonBestUpdate;

	private int runType;

	private enum TapPoint {
		none,
		right,
		left
	}

	//フライングカウント
	private int flyingCount;
	public Image FlyingOneImage;
	public Image FlyingTwoImage;
	public Image FlyingThreeImage;
	/// <summary>
	/// Each flag lets its countdown digit be written once; RestartGame and _setCountDownStatus set
	/// all three back to true.
	/// </summary>
	private bool displayFlyingCount3;
	private bool displayFlyingCount2;
	private bool displayFlyingCount1;


	private GameObject itemCanvas;

	//ボタン類のキャンバス
	public Canvas ButtonCanvas;
	public Canvas PauseCanvas;
	public Button PauseButton;

	//テキスト系
	public Text bestScoreUpdateText;
	public Text startCountDownText;
	public Text niceStartText;
	public Text startFaultText;
	public Text resultText;
	public Text totalPointTitleText;
	public Text totalPointText;
	public Text totalBestPointTitleText;
	public Text totalBestPointText;
	public Text playerSpeedText;
	public Text enemySpeedText;
    public Text passTimeText;
	public Text bestTimeText;
	public Text runTimeText;


	//時間系
	private float countDownTime;
	/// <summary>
	/// Whole seconds left, truncated from countDownTime; 3.7 gives 3.
	/// </summary>
	private int countDownIntTime;

	private DateTime startTime;
	private DateTime pauseTime;
	private TimeSpan pastTime;
	private TimeSpan goalPastTime;

    private int goalTIme;
    private int goalMsecTime;
	private int bestTimeSec;
	private int bestTimeMsec;

	private int resultPoint;

	/// <summary>
	/// False until the countdown reaches zero; input while false counts as a false start.
	/// </summary>
	private bool canStart;



	/// <summary>
	/// Number of accepted run inputs since the start; the first one triggers the first step and the
	/// rocket start.
	/// </summary>
	private int clickCount;
	/// <summary>
	/// Last side tapped in alternating mode; a tap on the same side again is ignored.
	/// </summary>
	private TapPoint tapPoint;
	private int tapcount;

	/// <summary>
	/// X position of the goal tile, set in _createField and used for the meter marks and the
	/// camera.
	/// </summary>
	private float goalPosX;
	private Coroutine moveCameraCrt;
	//MEMO Ui

	void Awake(){
		// The item canvas is created hidden here and only shown through OpenItemCanvas.
		GameObject itemCanvasPrefab = ResourceCache.Load("Common/ItemCanvas");
		itemCanvas = Instantiate(itemCanvasPrefab, Vector2.zero, Quaternion.identity);
		 
		itemCanvas.SetActive(false);
	}

	public void OpenItemCanvas(){
		itemCanvas.SetActive(true);
	}

	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
		status = GameStatus.ready;

		//キャンバスサイズを画面に対して固定させる処理が必要説?
		AllGameDifinition.setHurdleInfo();
		// Both components are read from the same player object, so it must carry HurdlePlayer and
		// PlayerRun.
		player = playerObj.GetComponent<HurdlePlayer>();
		commonRun = playerObj.GetComponent<PlayerRun>();
		// _createField runs before anything that reads goalPosX.
		_createField();
		_setDefaultUi();
		_getPassTime();
		_getBestScore();
		_getTotalPoint();
		_setCountDownStatus();

		_setStartInfo();

		//スキップトグル処理
		DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
		DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
		DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

		// On the first visit the skip toggle stays hidden and the flag is stored, so skipping the
		// how-to-play is only offered from the second visit on.
		if(PlayerPrefs.GetInt(Constants.howToPlayShownHurdle, 0) == 0){
			DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownHurdle, 1);
		}else{
			DescriptionSkipToggle.gameObject.SetActive(true);
		}

		//変更Ui
		DescriptionCanvas.gameObject.SetActive(true);
	}

	
	// Update is called once per frame
	void Update () {
		// On desktop builds holding the P key acts like the run button every frame.
		if(Application.platform != RuntimePlatform.IPhonePlayer
			&& Application.platform != RuntimePlatform.Android
			&& Input.GetKey("p")){
			RunButtonClick();
		}
			
		// Ready and goal (including pause) leave the timers and texts frozen.
		if(status != GameStatus.countDown
			&& status != GameStatus.start){
			return;
		}

		if(!canStart){
			countDownTime -= Time.deltaTime;
			// Countdown starts at 4, so the first frame already truncates to 3: "3" shows for the
			// span 4 to 3, "2" from 3 to 2, "1" from 2 to 1, and the race starts once the value
			// drops below 1, about three seconds in.
			countDownIntTime = (int)countDownTime;

			if(displayFlyingCount3 && countDownIntTime == 3){
				startCountDownText.text = "3";
				displayFlyingCount3 = false;
				StartCoroutine(RemoveCountDownText());
			}else if(displayFlyingCount2 && countDownIntTime == 2){
				startCountDownText.text = "2";
				displayFlyingCount2 = false;
				StartCoroutine(RemoveCountDownText());
			}else if(displayFlyingCount1 && countDownIntTime == 1){
				startCountDownText.text = "1";
				displayFlyingCount1 = false;
				StartCoroutine(RemoveCountDownText());
			}

			// Starting stamps startTime, which the race clock and the 300 ms rocket-start window
			// both measure from.
			if(countDownIntTime <= 0){
				countDownIntTime = 0;
				canStart = true;
				status = GameStatus.start;
				startTime = DateTime.Now;
				commonRun.SetRunningStatus(true);
				enemy.EnemyStart();
				startCountDownText.text = "START";
				StartCoroutine(RemoveCountDownText());
			}

			return;
		}

		// Race clock shown as whole seconds and milliseconds of the elapsed span.
		pastTime = DateTime.Now - startTime;
		runTimeText.text = pastTime.Seconds +" sec "+ pastTime.Milliseconds;
		playerSpeedText.text = player.GetSpeed().ToString("F3");
		enemySpeedText.text = enemy.GetEnemySpeed().ToString("F3");
	}

	/// <summary>
	/// Shows the pass and best times on the description canvas, puts the camera at the goal and
	/// starts the slow pan back to the start line.
	/// </summary>
	private void _moveCamera(){
		GameObject cameraobj = GameObject.Find("Main Camera");

		//MemoUi
		bestTimeSec = PlayerPrefs.GetInt(Constants.hurdleBestScoreKey, 99);
		bestTimeMsec = PlayerPrefs.GetInt(Constants.hurdleBestMScoreKey,999);
		DescriptionText.text = 
			"PASS : "
			+ AllGameDifinition.hurdlePassTime.ToString("00")+" sec "+ AllGameDifinition.hurdlePassMsecTime.ToString("000")
			+ "\nBEST : "+ bestTimeSec.ToString("00")+" sec " + bestTimeMsec.ToString("000");

		DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
		DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
		DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
		DescriptionCanvas.gameObject.SetActive(true);

		Debug.Log("goal posx : "+goalPosX);
		cameraobj.transform.position = new Vector3(goalPosX, 2.8f, -10f);


		moveCameraCrt = StartCoroutine(moveCameraToStart());

	}

	private IEnumerator moveCameraToStart(){
		GameObject cameraobj = GameObject.Find("Main Camera");
		// The camera holds at the goal for 2 seconds, then pans to x = 0 over 25 seconds.
		yield return new WaitForSeconds(2f);

		// When the pan ends, the description parts shrink over 1 second, and the canvas is hidden
		// when the image's shrink finishes.
		cameraobj.transform.DOMove(new Vector3(0, 2.8f, -10f), 25f).OnComplete(()=> {
			Debug.Log("on complete");
			DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
			DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
			DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
			DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
			DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
			DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete( ()=>
				{
					DescriptionCanvas.gameObject.SetActive(false);
					Debug.Log("on complete 2");
				});
			// If MoveToPlayer is already enabled, for example because SkipDescription ran first,
			// the button canvas is left as it is.
			if(!cameraobj.GetComponent<MoveToPlayer>().isActiveAndEnabled){
				cameraobj.GetComponent<MoveToPlayer>().enabled = true;
				ButtonCanvas.gameObject.SetActive(true);
			}
		});
	}

	public Canvas DescriptionCanvas;
	public Image DescriptionCompImage;
	public Text DescriptionText;
	public Image DescriptionWakuImage;
	public Text DescriptionHowToPlayText;
	public Image DescriptionImage;
	public Toggle DescriptionSkipToggle;
	/// <summary>
	/// False until the first skip; later skips come from the pause menu and bring the pause canvas
	/// back instead of the start buttons.
	/// </summary>
	private bool isMainGamePlaying;
	public void SkipDescription(){
		if(!DescriptionSkipToggle.isOn){
			//DescriptionにSkip場合はfalseになるため、この時は処理しない
			return;
		}

		// Setting isOn to false can call this method again, and the check above then returns at
		// once.
		DescriptionSkipToggle.isOn = false;

		DescriptionCanvas.gameObject.SetActive(false);
		DescriptionCanvas.transform.Find("GameObject").GetComponent<HurdleHowToPlay>().EndDescription();

		//game外の場合はボタン類を表示しない
		if(isMainGamePlaying){
			// Reopened from the pause menu, so the pause canvas returns.
			PauseCanvas.gameObject.SetActive(true);
		}else{
			ButtonCanvas.gameObject.SetActive(true);
			isMainGamePlaying = true;
		}

		// Skipping jumps the camera straight to the start line and lets it follow the player.
		GameObject cameraobj = GameObject.Find("Main Camera");
		cameraobj.transform.position = new Vector3(0, 2.8f, -10f);
		cameraobj.GetComponent<MoveToPlayer>().enabled = true;
	}

	//ポーズキャンバスの表示と非表示
	public void OpenPauseCanvas(){
		// Status becomes ready, so Update stops the countdown and the clock, and input handlers
		// ignore taps until the pause ends.
		pausedStatus = status;
		pauseTime = DateTime.Now;
		status = GameStatus.ready;
		player.GetComponent<Animator>().speed = 0;
		enemy.GetComponent<Animator>().speed = 0;
		PauseCanvas.gameObject.SetActive(true);
	}

	public void ClosePauseCanvas(){
		// Back to the state before the pause, unless the countdown began meanwhile; time paused
		// after the start is not race time.
		if(status == GameStatus.ready){
			status = pausedStatus;
		}
		if(pausedStatus == GameStatus.start){
			startTime += DateTime.Now - pauseTime;
		}
		player.GetComponent<Animator>().speed = 1;
		enemy.GetComponent<Animator>().speed = 1;
		PauseCanvas.gameObject.SetActive(false);
	}

	public void OpenDescription(){
		PauseCanvas.gameObject.SetActive(false);
		//HowToPlayは有効化(OnEnable)で開始
		DescriptionCanvas.gameObject.SetActive(true);
	}

	public void SendClosePauseCanvas(){
		// Applies the stored run setting, type 1 when none is saved.
		commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
	}

	//stageの全体を管理
	//スタートの位置
	//ゴール位置
	private void _setStartInfo(){
		// Resets the run-input count for a fresh start.
		clickCount = 0;
	}

	//トラックの作成
	private void _createField(){
		GameObject groundObj = ResourceCache.Load("Running/groundObj");
		GameObject groundGoalObj = ResourceCache.Load("Running/groundGoalObj");
		GameObject groundHurdleObj = ResourceCache.Load("Hurdle/groundHurdleObj");

		// Tiles are 10 units apart and the first is placed at x = 10 because x is increased before
		// each placement.
		Vector3 currentPos = new Vector3(0, 1.51f, 0f);
		int maxFieldNum = 30;
		int goalPlace = 23;
		// Places 31 tiles, indices 0 to 30.
		for(int i=0; i <= maxFieldNum; i++){

			currentPos.x += 10f;

			// Goal at index 23, so goalPosX = 24 * 10 = 240.
			if(i == goalPlace){
				goalPosX = currentPos.x;
				Instantiate(groundGoalObj, currentPos, Quaternion.identity);
			}else if(i % 2 == 0 && i != 0 && i < goalPlace-2){
				Instantiate(groundHurdleObj, currentPos, Quaternion.identity);
			}else{
				Instantiate(groundObj, currentPos, Quaternion.identity);
			}
		}
		_setMeterObj(goalPosX);
	}

	//メーターの作成
	//ここでは、ゴールまでの距離に対して、1mごとの長さを計算している
	private void _setMeterObj(float goalPosX){
		float spaceDis = 0f;

		// Loads the marks "Common/10m" to "Common/100m"; i = 11 would be the goal and is skipped.
		for(int i = 1; i <= 11; i++){
			string spritePath = "Common/";
            string flameName = "0m";
            string spriteName = spritePath+i+flameName;

			//ゴール地点にはオブジェクトを配置しないのでrmを変更しない
			GameObject meterObj;
			if(i != 11){
				meterObj = ResourceCache.Load(spriteName);
				// Splits the span up to 2 units before the goal into 11 equal steps; with goalPosX
				// = 240 each step is 238 / 11, about 21.64, so the 10m mark sits near x = 21.64
				// and the 100m mark near 216.4.
				float width = ((goalPosX - 2) - spaceDis) / 11 * i;
				Instantiate(meterObj, new Vector3(width, -1.53f, 0f), Quaternion.identity);
			}

		}
	}

	private void _setDefaultUi(){
		ButtonCanvas.gameObject.SetActive(false);
		bestScoreUpdateText.gameObject.SetActive(false);
		startCountDownText.gameObject.SetActive(false);
		niceStartText.gameObject.SetActive(false);
		startFaultText.gameObject.SetActive(false);
		resultText.gameObject.SetActive(false);

		// A zero-length span, so the clock starts at 0.
		pastTime = DateTime.Now - DateTime.Now;
	}

	private void _getPassTime(){
		passTimeText.text = AllGameDifinition.hurdlePassTime.ToString("00")+" sec "+ AllGameDifinition.hurdlePassMsecTime.ToString("000");
	}

	private void _getBestScore(){
		// Loaded here as well as in _moveCamera; _setBestScore compares against these values.
		bestTimeSec = PlayerPrefs.GetInt(Constants.hurdleBestScoreKey, 99);
		bestTimeMsec = PlayerPrefs.GetInt(Constants.hurdleBestMScoreKey,999);
		bestTimeText.text = bestTimeSec.ToString("00")+" sec " + bestTimeMsec.ToString("000");
	}

	private void _getTotalPoint(){
		if(AllGameDifinition.isDecathlon){
			totalPointText.text = AllGameDifinition.totalPoint + " P";
			int bestScore = 0;
			// Only playlists of 3, 5 and 12 events have a stored best; any other length shows 0 P.
			if(AllGameDifinition.playListCount == 3){
				bestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey,0);
			}else if(AllGameDifinition.playListCount == 5){
				bestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey,0);
			}else if(AllGameDifinition.playListCount == 12){
				bestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey,0);
			}
		    totalBestPointText.text = bestScore + " P";
		}else{
			totalPointTitleText.gameObject.SetActive(false);
			totalPointText.gameObject.SetActive(false);
			totalBestPointTitleText.gameObject.SetActive(false);
			totalBestPointText.gameObject.SetActive(false);
		}
	}

	private void _setCountDownStatus(){
		// Four seconds so the digits 3, 2 and 1 each get a full second, as traced in Update.
		countDownTime = 4;
		flyingCount = 0;

		displayFlyingCount3 = true;
		displayFlyingCount2 = true;
		displayFlyingCount1 = true;
	}

	//フライングのチェック
	private void _setFlyingCount(){
		flyingCount++;
		// Back to ready with canStart false, so further taps are ignored until the race is set up
		// again.
		canStart = false;
		status = GameStatus.ready;
          
		countDownTime = 4;
           
		player.FlyingAction();

		startCountDownText.gameObject.SetActive(false);
		startFaultText.gameObject.SetActive(true);
		// The first and second false starts restart the countdown 3 seconds later; the third ends
		// the game after 4 seconds.
		if(flyingCount != 3){
			startFaultText.text = "faul ...";
			StartCoroutine(RemoveStartFaultText());
		}else{
			startFaultText.text = "Oh my god ...";

			//フライングすると即終了
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
		}

        // One marker image turns red for each false start.
        switch(flyingCount)
        {
			case 1:
				FlyingOneImage.color = Color.red;
				break;
			case 2:
				FlyingTwoImage.color = Color.red;
				break;
			case 3:
				FlyingThreeImage.color = Color.red;
				break;
            default:
                break;
        }

	}

	//スタートフライングの文章をリセットし、countdownカウントもリセット
	private IEnumerator RemoveStartFaultText(){
		yield return new WaitForSeconds(3);
		startFaultText.gameObject.SetActive(false);
		startFaultText.text = "";
		// Restarting shows the start buttons again, so the player has to press start before the
		// next countdown.
		RestartGame();
	}

	//スタートに戻る
	private void RestartGame(){
		// Clears the tailwind picked in GameStart, so a new roll happens on the next start.
		player.transform.Find("Oikaze").gameObject.SetActive(false);
		commonRun.SetOikaze(false);
		enemy.EnemeyRestart();
		countDownTime = 4;
		countDownIntTime = 4;
		displayFlyingCount3 = true;
		displayFlyingCount2 = true;
		displayFlyingCount1 = true;
		ButtonCanvas.gameObject.SetActive(true);
		startCountDownText.gameObject.SetActive(false);
	}

	private IEnumerator RetryStart(){
		yield return new WaitForSeconds(1);
		RestartGame();
	}

	private IEnumerator GoTitle(){
		yield return new WaitForSeconds(2);
		SceneManager.LoadScene("Ground");
	}

	private IEnumerator RemoveCountDownText(){
		yield return new WaitForSeconds(0.5f);
		startCountDownText.text = "";
	}

	//スタートボタンを押したら実行
	public void GameStart(){
		ButtonCanvas.gameObject.SetActive(false);

		// Tailwind is always on for item types 1 and 2; otherwise Range(1,11) returns 1 to 10, so
		// it is on in 1 of 10 starts.
		if(AllGameDifinition.gameItemType == 1
			|| AllGameDifinition.gameItemType == 2
			|| UnityEngine.Random.Range(1,11) == 1){
			player.transform.Find("Oikaze").gameObject.SetActive(true);
		    commonRun.SetOikaze(true);
		}

		player.setStartPosition();
		enemy.setStartPosition();
	}

	//スタートボタンを押してから実行
	//MemoUi
	public void CountDownStart(){
		Debug.Log("CountDownStart");
		// Entering countDown is what makes Update begin decrementing countDownTime.
		status = GameStatus.countDown;
		startCountDownText.gameObject.SetActive(true);
		commonRun.setRunType();
		player.CountDownStart();
	}

	//ナイスタイミングスタート！の文章を表示後に消去
	private void NiceStart(){
		niceStartText.gameObject.SetActive(true);
		niceStartText.text = "Nice Start !";

		StartCoroutine(RemoveNiceStartText());
	}

	private IEnumerator RemoveNiceStartText(){
		yield return new WaitForSeconds(1);
		niceStartText.text = "";
		niceStartText.gameObject.SetActive(false);
	}

	//ゲーム開始
	public void RunningStart(){
		status = GameStatus.start;
		clickCount = 0;
	}

	//タイミングボタンclick
	public void RunButtonClick(){
		// Before the countdown and while paused, presses do nothing.
		if(status == GameStatus.ready){
			return;
		}

		// During the countdown a press is a false start.
		if(!canStart){
			_setFlyingCount();
			return;
		}

		// After the start, press 1 makes the first step and the rocket start; every later press is
		// a normal run click.
		clickCount++;
		if(clickCount == 1){
			player.RunFirstStep();
			_rocketStart();
		}else{
			commonRun.RunningClick();
		}
	}

	//リズムタップ・タイミング
	public void StopTimingSlider(){
		if(status == GameStatus.ready){
			return;
		}


		if(!canStart){
			_setFlyingCount();
			return;
		}

		clickCount ++;
		if(clickCount == 1){
			player.RunFirstStep();
			_rocketStart();
		}else{
			commonRun.RunningTimingRun();
		}
	}



	//リズムタップ・右左交互用メソッド
	//右のタップ
	public void RightTap(){
		if(status == GameStatus.ready){
			return;
		}


		if(!canStart){
			_setFlyingCount();
			return;
		}

		// Alternation check: after a right tap only a left tap counts, and the reverse; the first
		// tap of either side counts because tapPoint starts at none.
		if(tapPoint != TapPoint.right){
			tapPoint = TapPoint.right;
			if(clickCount == 0){
				player.RunFirstStep();
				_rocketStart();
				clickCount ++;
				// Raised only on the first tap here; later alternating taps raise clickCount
				// through _tapCountUp.
				tapcount++;
			}else{
				_tapCountUp();
			}
		}

	}

	//左タップ
	public void LeftTap(){
		if(status == GameStatus.ready){
			return;
		}


		if(!canStart){
			_setFlyingCount();
			return;
		}

		if(tapPoint != TapPoint.left){
			tapPoint = TapPoint.left;
			if(clickCount == 0){
				player.RunFirstStep();
				_rocketStart();
				clickCount ++;
				tapcount++;
			}else{
				_tapCountUp();
			}
		}
	}

	//タップ回数アップ
	//進む
	private void _tapCountUp(){

		clickCount++;
		commonRun.RunningClick();
	}

	private void _rocketStart(){
		// Pause is turned off once the runner has taken the first step.
		PauseButton.interactable = false;

		// Example: the first input 250 ms after startTime gives a nice start with boost 500; at
		// 400 ms the boost is 100.
		DateTime clickTime = DateTime.Now;
		//最初の入力から0.3以内に入力があった場合ナイススタート
		if(clickTime <= startTime.AddMilliseconds(300)){
			NiceStart();
			commonRun.RocketStart(500f);
		}else{
			commonRun.RocketStart(100f);
		}
	}


	//ジャンプ
	public void PlayerJump(){
		// Jumping is ignored before the start and after a false start.
		if(!canStart){
			return;
		}

		player.HurdleJump();
	}

	//勝敗
	//Playerの勝利
	public void PlayerGoal(int result){
		
		// Result 1 means the player finished first, so the enemy is stopped; result 2 stops the
		// player.
		if(result == 1){
			EnemyStop();
		}else if(result == 2){
			PlayerStop();
		}

		//練習モードの場合はスコアを保存しない
		if(!AllGameDifinition.trainingFlag){
			_setBestScore();
		}

		// The result text and win or lose animations follow 3 seconds later, after the scoring
		// above has already run.
		StartCoroutine(RunningResult(result));
	}

	//MemoUi
	private IEnumerator RunningResult(int result){
		// For a loss, status is set to goal and the clock is rewritten with goalPastTime so it
		// stays on the finish time.
		yield return new WaitForSeconds(3);
		if(result == 1){
			_setResultText("You win !");
			player.PlayerWin();
			enemy.EnemyLose();
		}else if(result == 2){
			status = GameStatus.goal;

			//ゴール処理
			runTimeText.text = goalPastTime.Seconds +" sec "+ goalPastTime.Milliseconds;

			_setResultText("You lose ...");
			player.PlayerLose();
			enemy.EnemyWin();
		}
	}

	//Player停止
	public void PlayerStop(){
		// Goal status stops Update from refreshing the clock.
		status = GameStatus.goal;
		player.PlayerStop();
		commonRun.SetRunningStatus(false);
		Debug.Log("Plyer Stop#######");

		// Finish time that best score, pass judgement, points and ranking all read.
		goalPastTime = DateTime.Now - startTime;
		runTimeText.text = goalPastTime.Seconds +" sec "+ goalPastTime.Milliseconds;
	}


	//敵の停止・ゴール演出
	public void EnemyStop(){
		enemy.EnemyStop();
	}

	//ハードル衝突
	public void HurdleHit(int type){
		// Type 1 is the player hitting a hurdle, type 2 the enemy.
		if(type == 1){
			player.HurdleHit();
		}else if(type == 2){
			enemy.HurdleHit();
		}
	}

	public void JudgeCombo(){
		// Moves a ready state straight to start.
		if(status == GameStatus.ready){
			status = GameStatus.start;
		}
	}

	//hitリスタート
	public void HurdleHitRestart(){
		
	}


	//勝敗結果を表示
	private void _setResultText(string value){
		resultText.gameObject.SetActive(true);
		resultText.text = value;
	}

	//ベストスコアのアップデート
	private void _setBestScore(){
		Debug.Log("bestTimeSec : "+bestTimeSec);
		Debug.Log("bestTimeMsec : "+bestTimeMsec);
		Debug.Log("goalPastTime : "+goalPastTime);
		// Seconds are compared first and milliseconds only break ties; with the defaults 99 and
		// 999 the first recorded finish counts as a best.
		if(bestTimeSec > goalPastTime.Seconds || (bestTimeSec == goalPastTime.Seconds && bestTimeMsec > goalPastTime.Milliseconds)){
			Debug.Log("running best update");
			bestScoreUpdateText.gameObject.SetActive(true);
			bestScoreUpdateText.text = "BEST SCORE !";
			isBestUpdate = true;

			PlayerPrefs.SetInt(Constants.hurdleBestScoreKey, goalPastTime.Seconds);
			PlayerPrefs.SetInt(Constants.hurdleBestMScoreKey, goalPastTime.Milliseconds);
            PlayerPrefs.Save();
		}

		// Runs after isBestUpdate is set, because _setTotalPoint reads it when deciding what
		// ranking data to send.
		_judgeNextStage();
	}

	private void _judgeNextStage(){
		// Status goes to ready so any later input is ignored.
		status = GameStatus.ready;

		//練習モードの場合はポイントを加算しない
		if(!AllGameDifinition.trainingFlag)
		{
		  // Must run before the pass check, which writes resultPoint into pointString; in training
		  // mode resultPoint keeps its earlier value.
		  _setTotalPoint();
		}

		// Passing needs a strictly faster time; equal seconds and milliseconds count as a fail.
		if(goalPastTime.Seconds < AllGameDifinition.hurdlePassTime
		   || (goalPastTime.Seconds == AllGameDifinition.hurdlePassTime && goalPastTime.Milliseconds < AllGameDifinition.hurdlePassMsecTime)){
			//ステージを一つ解放
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeHurdle);

			AllGameDifinition.passString = AllGameDifinition.hurdlePassTime.ToString("00")+" sec "+ AllGameDifinition.hurdlePassMsecTime.ToString("000");
			AllGameDifinition.resultString = goalPastTime.Seconds.ToString("00")+" sec "+goalPastTime.Milliseconds.ToString("000");
			AllGameDifinition.pointString = resultPoint+" P";

			// Stage completion and game over are both called with 4 seconds.
			GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f, false);

			if(AllGameDifinition.isDecathlon){
				GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
			}

		}else{
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
		}
	}

	private void _setTotalPoint(){

		int stageLvPoint = 0;
		// Difficulty 0, 1 and 2 add 300, 500 and 800 points; any other value adds nothing.
		if(AllGameDifinition.difficulty == 0 ){
			stageLvPoint = 300;
		}else if(AllGameDifinition.difficulty == 1 ){
			stageLvPoint = 500;
		}else if(AllGameDifinition.difficulty == 2 ){
			stageLvPoint = 800;
		}

		// Finishes of 12 seconds or more earn 10 points per second and 0.01 per millisecond under
		// the pass time; faster ones earn double. Example: pass 15 s 500 ms, finish 13 s 200 ms
		// gives 2 * 10 + (int)(300 * 0.01) = 23, plus 800 at difficulty 2 gives 823.
		if(goalPastTime.Seconds >= 12){
			resultPoint = (AllGameDifinition.hurdlePassTime - goalPastTime.Seconds) * 10 + (int)((AllGameDifinition.hurdlePassMsecTime - goalPastTime.Milliseconds) * 0.01);
		}else{
		resultPoint = (AllGameDifinition.hurdlePassTime - goalPastTime.Seconds) * 20 + (int)((AllGameDifinition.hurdlePassMsecTime - goalPastTime.Milliseconds) * 0.02);
		}
		// Slower than the pass time gives a negative time part, which lowers the level bonus.
		resultPoint += stageLvPoint;
		if(AllGameDifinition.isDecathlon){
			// In a decathlon the points go to the running total; otherwise they are given as
			// experience.
			_setDecathlonTotalPoint();
		}else{
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
		}

		// isDecathlonBestUpdate was set just above inside _setDecathlonTotalPoint, and
		// isBestUpdate in _setBestScore, so both are current here.
		string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
		if(isBestUpdate && isDecathlonBestUpdate){
			//最高記録を更新しながら、デカスロンスコアも更新した
			if(userName != null){
             Debug.Log("ranking send double");
             // Ranking time as seconds with a fraction; 13 s 250 ms is sent as 13.25. A field that
             // did not improve is sent as 0.
             float result = goalPastTime.Seconds + (goalPastTime.Milliseconds/1000f);
			SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, result, AllGameDifinition.totalPoint);
			}
		}else if(isBestUpdate){
			//記録だけ更新した
			if(userName != null){
                 Debug.Log("ranking send single");
                 float result = goalPastTime.Seconds + (goalPastTime.Milliseconds/1000f);
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, result, 0f);
			}
		}else if(isDecathlonBestUpdate){
			//デカスロンスコアだけ更新した
			SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0f, AllGameDifinition.totalPoint);
		}
	}

	//デカスロンの場合はトータルスコアを合算する
	//setTotalPoint内
	private void _setDecathlonTotalPoint(){
		AllGameDifinition.totalPoint += resultPoint;
		// Total points are added for every event; the stored best is only checked after the last
		// one.
		totalPointText.text = AllGameDifinition.totalPoint +" P";

		//ステージ数が切り替わったら入れ替える
		int countStage = AllGameDifinition.playListCount;
		Debug.Log("_setDecathlonTotalPoint "+ AllGameDifinition.playListCurrentNum);
		Debug.Log("_setDecathlonTotalPoint "+ countStage);
		Debug.Log("_setDecathlonTotalPoint "+ AllGameDifinition.playList[0]);
		// The counter is compared before it is raised at the end, so the check fires when it
		// equals the playlist length on entry.
		if(AllGameDifinition.playListCurrentNum == countStage){
			int bestScore = 0;
			if(countStage == 3){
				bestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey,0);
			}else if(countStage == 5){
				bestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey,0);
			}else if(countStage == 12){
				bestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey,0);
			}

			// Only a strictly higher total replaces the stored best for that playlist length.
			if(AllGameDifinition.totalPoint > bestScore){
				//デカスロンのBestScore更新
				isDecathlonBestUpdate = true;
				if(countStage == 3){
				   PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
				}else if(countStage == 5){
				   PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
				}else if(countStage == 12){
				   PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
				}
			}
		}

		// Raised after every scored event, whether or not the best was checked.
		AllGameDifinition.playListCurrentNum++;
	}

}
