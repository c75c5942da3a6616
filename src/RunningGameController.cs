/*
 * Runs one sprint race scene against an enemy runner. Start builds the track, reads the pass and
 * best times and shows the description canvas; GameStart and CountDownStart then arm the race, and
 * FixedUpdate counts down from 4 seconds and, at zero, starts both runners and records startTime.
 * The input handlers share clickCount and canStart: a press before canStart is a false start, the
 * first press after it is the start burst, and later presses drive PlayerRun. PlayerGoal stops a
 * runner, saves any new best time, scores the run and hands the result to StageController, while
 * RunningResult shows the outcome 3 seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class RunningGameController : MonoBehaviour
{
	public AudioClip clip;
	public GameObject playerObj;
	/// <summary>
	/// Both player and commonRun are taken from playerObj in Start, so they are unset until Start
	/// has run.
	/// </summary>
	RunningPlayer player;
	PlayerRun commonRun;
	public RunningEnemyPlayer enemy;

	/// <summary>
	/// Gates input: ready makes RunButtonClick, RightTap and LeftTap return at once, countDown and
	/// start run the FixedUpdate timer, and both ready and goal block StopTimingSlider.
	/// </summary>
	GameStatus status;
	enum GameStatus
	{
		ready = 0,
		countDown = 1,
		start = 2,
		goal = 3
	};

	/// <summary>
	/// isBestUpdate is set by _setBestScore and isDecathlonBestUpdate by _setDecathlonTotalPoint;
	/// both are set before _setTotalPoint reads them to choose which ranking data to send.
	/// </summary>
	bool isBestUpdate = false;
	bool isDecathlonBestUpdate = false;
	/// <summary>
	/// Grows by 300 on each HitLuckyItem call and is added to resultPoint in _setTotalPoint.
	/// </summary>
	int luckyItemBonusPoint = 0;

	GameObject luckyItemObj;

	/// <summary>
	/// Number of false starts in this scene; it is set to zero only in _setCountDownStatus, and the
	/// third one ends the game.
	/// </summary>
	int flyingCount = 0;

	public Image FlyingOneImage;
	public Image FlyingTwoImage;
	public Image FlyingThreeImage;

	/// <summary>
	/// One-shot flags so each countdown digit is shown once per countdown; _setCountDownStatus and
	/// RestartGame set them back to true.
	/// </summary>
	bool displayFlyingCount3;
	bool displayFlyingCount2;
	bool displayFlyingCount1;

	public Canvas ButtonCanvas;
	public Canvas PauseCanvas;
	public Text bestScoreUpdateText;
	public Text startCountDownText;
	public Text niceStartText;
	public Text startFaultText;
	public Text resultText;
	public Text passTimeText;
	public Text bestTimeText;
	public Text runTimeText;
	public Text totalPointTitleText;
	public Text totalPointText;
	public Text totalBestPointTitleText;
	public Text totalBestPointText;
    public Text playerSpeedText;
    public Text enemySpeedText;
	GameObject itemCanvas;

	/// <summary>
	/// Seconds left before the start. The int copy truncates, so the first tick from 4.0, for
	/// example 3.98, already gives 3 and shows "3", then "2" and "1" follow a second apart, and the
	/// start comes when the remaining time drops below 1.0, about 3 seconds in.
	/// </summary>
	float countDownTime;
	int countDownIntTime;

	/// <summary>
	/// Wall-clock times from DateTime.Now rather than Unity's Time: pastTime is refreshed every
	/// fixed step during the run, and goalPastTime is frozen by PlayerStop.
	/// </summary>
	System.DateTime startTime;
	System.TimeSpan pastTime;
	System.TimeSpan goalPastTime;


	int goalTIme = 0;
	int goalMsecTime = 0;
	/// <summary>
	/// With no saved record the defaults 99 and 999 are larger than the Seconds component of a
	/// finish under a minute, so the first finish becomes the best.
	/// </summary>
	int bestTimeSec = 0;
	int bestTimeMsec = 0;

	int resultPoint = 0;

	/// <summary>
	/// Stays false until the countdown reaches zero; any run or tap input while it is false counts
	/// as a false start.
	/// </summary>
	bool canStart = false;
	/// <summary>
	/// Zero means no step has been taken yet, and the press that raises it to 1 triggers
	/// RunFirstStep and the start-burst check instead of a normal running click.
	/// </summary>
	int clickCount = 0;

    float goalPosX = 0.0f;

	Sequence mySequence;

    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;


    public Text HowToText;
    public Text HowToTextSub;
    public Image RightTapImage;
    public Image LeftTapImage;
    public Image TapImage;
    public Image ArrowImage;

    /// <summary>
    /// False until the first SkipDescription; it decides whether skipping the description returns
    /// to the pause screen or to the pre-race buttons.
    /// </summary>
    bool isMainGamePlaying = false;


    /// <summary>
    /// Last side tapped; a tap on the same side again is ignored, so only alternating right and
    /// left taps move the runner.
    /// </summary>
    TapPoint tapPoint;
    int tapcount = 0;

    //デバッグ
    public bool isDebugRendaRunning = false;
    public bool isDebugTimingRunning = false;

    /// <summary>
    /// Interval between automated presses in DebugRunning, one twelfth of a second, which gives
    /// about 12 presses per second.
    /// </summary>
    float debugTime = 0.083333333333f;

    void Awake()
    {
        // The item canvas is created once and kept hidden until OpenItemCanvas shows it.
        GameObject itemObj = ResourceCache.Load("Common/ItemCanvas");
        itemCanvas = Instantiate(itemObj, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);

        //デバッグ
        AllGameDifinition.isDebugRendaRunning = isDebugRendaRunning;
        AllGameDifinition.isDebugTimingRunning = isDebugTimingRunning;
    }

	void Start()
	{
		SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
		// Starting in ready keeps every input handler inactive until CountDownStart is called.
		status = GameStatus.ready;
        // Runs before the _get* helpers below, which read values from AllGameDifinition.
        AllGameDifinition.setRunningInfo();
		player = playerObj.GetComponent<RunningPlayer>();
		commonRun = playerObj.GetComponent<PlayerRun>();

		_createField();
		_setDefaultUi();
		_getPassTime();
		_getBestScore();
        _getTotalPoint();
		_setCountDownStatus();

        _setStartInfo();

        // On the first visit the skip toggle is hidden and the flag is stored, so the description
        // must be watched once; later visits let the player skip it.
        if (PlayerPrefs.GetInt(Constants.howToPlayShownRunning, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);

        }
        DescriptionCanvas.gameObject.SetActive(true);

    }

	/// <summary>
	/// Time.deltaTime read inside FixedUpdate equals the fixed timestep, so the countdown advances
	/// by a fixed amount per call.
	/// </summary>
	void FixedUpdate()
	{
		// Keyboard shortcut outside Android and iOS: holding "p" calls RunButtonClick on every
		// fixed step.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && Input.GetKey("p"))
		{
			RunButtonClick();
		}

		//スタート前カウントダウン
		if(status == GameStatus.countDown || status == GameStatus.start)
		{
			//スタートまで
			if(!canStart)
			{
				countDownTime -= Time.deltaTime;
				countDownIntTime = (int)countDownTime;

				// The else-if chain together with the one-shot flags shows at most one digit per
				// step, and each digit only once.
				if(displayFlyingCount3 && countDownIntTime == 3)
				{
					startCountDownText.text = "3";
					displayFlyingCount3 = false;
					StartCoroutine(RemoveCountDownText());
				}
				else if(displayFlyingCount2 && countDownIntTime == 2)
				{
					startCountDownText.text = "2";
					displayFlyingCount2 = false;
					StartCoroutine(RemoveCountDownText());
				}
				else if(displayFlyingCount1 && countDownIntTime == 1)
				{
					startCountDownText.text = "1";
					displayFlyingCount1 = false;
					StartCoroutine(RemoveCountDownText());
				}

				// Reached once the remaining time falls below 1.0 seconds; from here canStart is
				// true, so presses count as running instead of false starts.
				if(countDownIntTime <= 0)
				{
					countDownIntTime = 0;
					canStart = true;
					status = GameStatus.start;
					// The start burst in _rocketStart and the finish time in PlayerStop are both
					// measured from this moment.
					startTime = System.DateTime.Now;

					commonRun.SetRunningStatus(true);

					enemy.EnemyStart();

					startCountDownText.text = "START";
					StartCoroutine(RemoveCountDownText());

                    //デバッグ用
                    if (isDebugRendaRunning)
                    {
                        RunButtonClick();
                    }
                    if (isDebugTimingRunning)
                    {
                        StopTimingSlider();
                    }
				}
			}
			else
			{
				// Shows only the Seconds and Milliseconds components, unpadded, so 5 s 42 ms
				// appears as "5 sec 42".
				pastTime = System.DateTime.Now - startTime;
				runTimeText.text = pastTime.Seconds.ToString() + " sec " + pastTime.Milliseconds.ToString();
                // Both speeds are shown doubled, with three decimals.
                playerSpeedText.text = (player.GetSpeed() * 2).ToString("F3");
                enemySpeedText.text = (enemy.GetEnemySpeed() * 2).ToString("F3");
            }
		}
	}

	/// <summary>
	/// Shows the description with the pass and best times, puts the camera at the goal, waits 2 s,
	/// then pans it in 9 s to x = -1. When the pan completes, the description elements shrink over
	/// 1 s, the canvas is hidden, and camera following and the start buttons are turned on.
	/// </summary>
	void _moveCamera()
	{

        GameObject cameraObj = GameObject.Find("Main Camera");

        DescriptionText.text = "PASS : " + AllGameDifinition.runningPassTime.ToString("00") + " sec " + AllGameDifinition.runningPassMsecTime.ToString("000") + "\n"
                                                              + "BEST : " + bestTimeSec.ToString("00") + " sec " + bestTimeMsec.ToString("000");


        if (PlayerPrefs.GetInt(Constants.howToPlayShownRunning, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        // Forces the description canvas to a centred 1920 by 1080 rect at unit scale before it is
        // shown.
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        //HowToPlayは有効化(OnEnable)で開始
        DescriptionCanvas.gameObject.SetActive(true);

        cameraObj.transform.position = new Vector3(goalPosX, 2.8f, -10.0f);
        mySequence
            .AppendInterval(2f)
            .Append(
                       cameraObj.transform.DOMove(new Vector3(-1.0f, 2.8f, -10.0f), 9f).OnComplete(() =>
                        {
                            Debug.Log("on complete");

                            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

                            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

                            HowToText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            HowToTextSub.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

                            RightTapImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            LeftTapImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            TapImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
                            ArrowImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);



                            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete(() =>
                            {
                                DescriptionCanvas.gameObject.SetActive(false);

                                Debug.Log("on complete 2");
                            }
                            );

                            // MoveToPlayer and the start buttons are switched on only if camera
                            // following is not already active.
                            if (!cameraObj.GetComponent<MoveToPlayer>().isActiveAndEnabled)
                            {
                                cameraObj.GetComponent<MoveToPlayer>().enabled = true;
                                ButtonCanvas.gameObject.SetActive(true);
                            }
                        })
                    );
    }

    /// <summary>
    /// Acts only while the skip toggle is on; switching it back off means the toggle has to be
    /// turned on again to skip the next time.
    /// </summary>
    public void SkipDescription()
    {
        if (!DescriptionSkipToggle.isOn)
        {
            return;
        }

        DescriptionSkipToggle.isOn = false;

        DescriptionCanvas.gameObject.SetActive(false);

        DescriptionCanvas.transform.Find("GameObject").GetComponent<RunningHowToPlay>().EndDescription();


        // The first skip happens before the race and leads to the start buttons; later skips come
        // from a reopened description and return to the pause screen.
        if (isMainGamePlaying)
        {
            PauseCanvas.gameObject.SetActive(true);
        }
        else
        {
            ButtonCanvas.gameObject.SetActive(true);
        }

        if (!isMainGamePlaying)
        {
            isMainGamePlaying = true;
        }


        GameObject cameraObj = GameObject.Find("Main Camera");

        // Snaps the camera to the same point where the pan in _moveCamera ends, then turns on
        // camera following.
        cameraObj.transform.position = new Vector3(-1.0f, 2.8f, -10.0f);
        cameraObj.GetComponent<MoveToPlayer>().enabled = true;

    }

    /// <summary>
    /// Reopens the description and restarts its how-to-play sequence on the child object named
    /// "GameObject".
    /// </summary>
    public void OpenDescription()
    {

        DescriptionCanvas.gameObject.SetActive(true);

        DescriptionCanvas.transform.Find("GameObject").GetComponent<RunningHowToPlay>().StartHowToPlay();
    }


    public void SendClosePauseCanvas()
    {
        // Reapplies the stored run setting, with 1 when none is saved.
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
    }




    void _setStartInfo()
	{
		clickCount = 0;
        tapcount = 0;

    }

	/// <summary>
	/// Lays out the track from prefabs: 26 ground tiles 10 units apart, one of them replaced by the
	/// goal tile, with a possible lucky item under the goal, and then the distance markers.
	/// </summary>
	void _createField()
	{
		GameObject stageObj = ResourceCache.Load("Running/groundObj");
		GameObject goalObj = ResourceCache.Load("Running/groundGoalObj");
		GameObject luckyObj = ResourceCache.Load("Running/LuckyItem");
		// 土地オブジェクトの初期位置（左端）
		Vector3 pos = new Vector3(0.0f, 1.51f, 0.0f);
		Vector3 itemPos = new Vector3(0.0f, -2.3f, 0.0f);

		// 配置するステージ数
		int FIELD_COUNT = 25;
		// ゴールの位置
		int GOAL_POS_X = 16;

		// i runs from 0 to 25 inclusive, and each tile is placed after the shift, so the first
		// tile sits at x = 10.
		for( int i = 0; i <= FIELD_COUNT; i++)
		{
			// 地面オブジェクトの幅は10なので、位置を10ずつずらして配置
			pos.x += 10.0f;

			// ゴール
			if( i == GOAL_POS_X )
			{
				// For i = 16 the goal lands at x = 10 × 17 = 170.
				goalPosX = pos.x;
				Instantiate(goalObj, pos, Quaternion.identity);

				//ラッキーアイテム召喚
				if(Random.Range(1, 6) == 1)
				{
					// Random.Range with ints excludes the upper bound, so the roll is 1 to 5 and
					// the item appears in about one race of five.
					itemPos.x = pos.x;
					luckyItemObj = Instantiate(luckyObj, itemPos, Quaternion.identity);
				}
			}
			else
			{
				Instantiate(stageObj, pos, Quaternion.identity);
			}
		}

		// goalPosX must be set before this call, because the markers are spaced from it.
		_setMeterObj(goalPosX);
	}

	/// <summary>
	/// Places ten markers, loaded as Common/10m through Common/100m, evenly over the span from x =
	/// 0 to 2 units before the goal. With goalPosX = 170 the step is 16.8, so the 10m marker sits
	/// at 16.8 and the 100m marker at 168.
	/// </summary>
	void _setMeterObj(float goalPosX)
	{
		float startPosX = 0.0f;

		GameObject meterObj;
		for(int i = 1; i <= 10; i++)
		{
			string dir = "Common/";
			string endStr = "0m";
			string path = dir + i + endStr;
			meterObj = ResourceCache.Load(path);

			float posX = ((goalPosX - 2.0f - startPosX) / 10) * i;
			Instantiate(meterObj, new Vector3(posX,-1.53f,0.0f), Quaternion.identity);

		}

	}


	void _setDefaultUi()
	{
		ButtonCanvas.gameObject.SetActive(false);
		bestScoreUpdateText.gameObject.SetActive(false);
		startCountDownText.gameObject.SetActive(false);
		niceStartText.gameObject.SetActive(false);
		startFaultText.gameObject.SetActive(false);
		resultText.gameObject.SetActive(false);
		// Subtracting two DateTime.Now readings gives a span of about zero, which resets pastTime.
		pastTime = System.DateTime.Now - System.DateTime.Now;
	}

	void _getPassTime()
	{
		passTimeText.text = AllGameDifinition.runningPassTime.ToString("00") + " sec " + AllGameDifinition.runningPassMsecTime.ToString("000");
	}

	void _getBestScore()
	{
		// Defaults of 99 s and 999 ms stand for "no record yet"; see bestTimeSec.
		bestTimeSec = PlayerPrefs.GetInt(Constants.runningBestScoreSecKey, 99);
		bestTimeMsec = PlayerPrefs.GetInt(Constants.runningBestScoreMsecKey, 999);

		bestTimeText.text = bestTimeSec.ToString("00") + " sec " + bestTimeMsec.ToString("000");

	}

	/// <summary>
	/// In decathlon mode this shows the running total and the best total for the list length 3, 5
	/// or 12, with 0 for any other length. Outside decathlon mode all four total-point labels are
	/// hidden.
	/// </summary>
	void _getTotalPoint()
	{
		if(AllGameDifinition.isDecathlon)
		{
			totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";

			int totalBestPoint = 0;
			if(AllGameDifinition.playListCount == 3)
			{
				totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			}
			else if(AllGameDifinition.playListCount == 5)
			{
				totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			}
			else if(AllGameDifinition.playListCount == 12)
			{
				totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}
			totalBestPointText.text = totalBestPoint.ToString() + " P";
		}
		else
		{
			totalPointTitleText.gameObject.SetActive(false);
			totalPointText.gameObject.SetActive(false);
			totalBestPointTitleText.gameObject.SetActive(false);
			totalBestPointText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Arms the first countdown; RestartGame repeats the same reset after a false start.
	/// </summary>
	void _setCountDownStatus()
	{
		countDownTime = 4.0f;
		flyingCount = 0;

		displayFlyingCount3 = true;
		displayFlyingCount2 = true;
		displayFlyingCount1 = true;
	}

	/// <summary>
	/// Handles a press before the start signal: it counts the false start, returns to ready, resets
	/// the timer and plays the false-start animation. The first two lead to "faul ..." and a
	/// restart after 3 s, and the third ends the game through StageController. Each false start
	/// turns its marker image red.
	/// </summary>
	void _setFlyingCount()
	{
		flyingCount++;

		canStart = false;
		status = GameStatus.ready;

		countDownTime = 4.0f;

		commonRun.SetFlying();
		player.FlyingAction();
		startCountDownText.gameObject.SetActive(false);
        startFaultText.gameObject.SetActive(true);

		if(flyingCount != 3)
		{
			startFaultText.text = "faul ...";
			StartCoroutine(RemoveStartFaultText());
		}
		else
		{
			startFaultText.text = "Oh my god ...";
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0],4);
		}

		switch (flyingCount)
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

		}
	}

	/// <summary>
	/// After 3 seconds the fault text is cleared and the race is re-armed through RestartGame.
	/// </summary>
	IEnumerator RemoveStartFaultText()
	{
		yield return new WaitForSeconds(3f);
		startFaultText.gameObject.SetActive(false);
		startFaultText.text = string.Empty;

		RestartGame();
	}

	/// <summary>
	/// Removes the tailwind from the player, resets the enemy and the countdown, and shows the
	/// start buttons again so that GameStart and CountDownStart can be pressed anew. canStart is
	/// already false at this point because _setFlyingCount cleared it.
	/// </summary>
	void RestartGame()
	{
		player.transform.Find("Oikaze").gameObject.SetActive(false);
		commonRun.SetOikaze(false);

		enemy.EnemeyRestart();

		countDownTime = 4.0f;
		countDownIntTime = 4;
		displayFlyingCount3 = true;
		displayFlyingCount2 = true;
		displayFlyingCount1 = true;

		ButtonCanvas.gameObject.SetActive(true);
		startCountDownText.gameObject.SetActive(false);

	}

	IEnumerator RetryStart()
	{
		yield return new WaitForSeconds(1f);
		RestartGame();
	}

	/// <summary>
	/// Loads the "Ground" scene 2 seconds after it is started.
	/// </summary>
	IEnumerator GoTitle()
	{
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene("Ground");
	}

	/// <summary>
	/// Each countdown label, "START" included, stays on screen for half a second.
	/// </summary>
	IEnumerator RemoveCountDownText()
	{
		yield return new WaitForSeconds(0.5f);
		startCountDownText.text = string.Empty;
	}

	/// <summary>
	/// The tailwind is given when the item type is 1 or 2, and otherwise on a 1-to-10 roll of 1,
	/// about one race in ten.
	/// </summary>
	public void GameStart()
	{
		ButtonCanvas.gameObject.SetActive(false);

		if(AllGameDifinition.gameItemType == 1 || AllGameDifinition.gameItemType == 2 || Random.Range(1,11) == 1)
		{
			player.transform.Find("Oikaze").gameObject.SetActive(true);
			commonRun.SetOikaze(true);
		}

		player.setStartPosition();
		enemy.setStartPosition();

		commonRun.RemoveToggle();
	}

	/// <summary>
	/// Setting countDown is what lets FixedUpdate begin running the countdown timer.
	/// </summary>
	public void CountDownStart()
	{
        Debug.Log("CountDownStart");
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
		yield return new WaitForSeconds(1f);
		niceStartText.text = string.Empty;
		niceStartText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Several hits add up, 300 points each.
	/// </summary>
	public void HitLuckyItem()
	{
		luckyItemBonusPoint += 300;
	}

	/// <summary>
	/// Sets start and clears clickCount but leaves canStart unchanged, so presses still count as
	/// false starts until the countdown sets canStart.
	/// </summary>
	public void RunningStart()
	{
		status = GameStatus.start;
		clickCount = 0;
	}

	/// <summary>
	/// Tap-mode input: it is ignored in ready, a press before canStart is a false start, the first
	/// valid press is the start step, and every later press goes to commonRun.RunningClick.
	/// </summary>
	public void RunButtonClick()
	{
		if(status == GameStatus.ready)
			return;

		if(!canStart)
		{
			_setFlyingCount();
			return;
		}

		clickCount++;
        Debug.Log(clickCount);
        if(clickCount == 1)
		{
			player.RunFirstStep();
			_rocketStart();

            //デバッグ処理
            if (isDebugRendaRunning)
            {
                // With the debug flag on, the first real step starts an endless loop of automated
                // presses.
                StartCoroutine(DebugRunning());
            }

            return;
		}

		commonRun.RunningClick();
	}


    /// <summary>
    /// Calls RunButtonClick every debugTime seconds with no exit condition of its own.
    /// </summary>
    IEnumerator DebugRunning()
    {
        while (true)
        {
            yield return new WaitForSeconds(debugTime);
            RunButtonClick();
        }
    }

	/// <summary>
	/// Timing-slider input: it follows the same order as RunButtonClick but also ignores presses
	/// after the goal, and later presses go to RunningTimingRun.
	/// </summary>
	public void StopTimingSlider()
	{
        if (status == GameStatus.ready || status == GameStatus.goal)
            return;
        

		if(!canStart)
		{
			_setFlyingCount();
			return;
		}

		Debug.Log("StopTimingSlider");

		clickCount++;

		//走る前の最初のクリックで初速アクション処理
		if(clickCount == 1)
		{
			Debug.Log("first step");
			player.RunFirstStep();
			_rocketStart();
			return;
		}

        commonRun.RunningTimingRun();
    }

	public void RightTap()
	{
		if(status == GameStatus.ready)
			return;

		if(!canStart)
		{
			_setFlyingCount();
			return;
		}

		// Only a change of side counts. For taps R, L, R, R: the first R makes the start step and
		// raises clickCount to 1, L and the next R each add a running click, and the last R is
		// ignored.
		if(tapPoint != TapPoint.right)
		{
			tapPoint = TapPoint.right;

			if(clickCount == 0)
			{
                player.RunFirstStep();
                _rocketStart();
				clickCount++;
                tapcount++;
				return;
			}

			_tapCountUp();

		}
	}

	/// <summary>
	/// Mirror of RightTap for the left side, sharing tapPoint and clickCount with it.
	/// </summary>
	public void LeftTap()
	{
		if(status == GameStatus.ready)
			return;

		if(!canStart)
		{
			_setFlyingCount();
			return;
		}

		if(tapPoint != TapPoint.left)
		{
			tapPoint = TapPoint.left;

			if(clickCount == 0)
			{
                player.RunFirstStep();
                _rocketStart();
				clickCount++;
                tapcount++;
				return;
			}

            _tapCountUp();
        }
	}

    private void _tapCountUp()
    {

        clickCount++;

        commonRun.RunningClick();

    }

    private enum TapPoint
	{
		none = 0,
		right,
		left
	}

	/// <summary>
	/// A first step within 300 ms of startTime earns "Nice Start !" and a burst of 500; a later one
	/// gets 100. For example, a step 250 ms after START gets 500, and one at 400 ms gets 100.
	/// </summary>
	void _rocketStart()
	{
        System.DateTime currentTime = System.DateTime.Now;

		//ニッコリ
		if(currentTime <= startTime.AddMilliseconds(300))
		{
			NiceStart();
			commonRun.RocketStart(500f);
		}
		else
		{
			commonRun.RocketStart(100f);
		}
	}

	/// <summary>
	/// Result 1 stops the enemy and result 2 stops the player. _setBestScore and the steps after it
	/// read goalPastTime, which only PlayerStop assigns. In training mode _setBestScore is skipped,
	/// and with it _judgeNextStage, because only _setBestScore calls it.
	/// </summary>
	public void PlayerGoal(int result)
	{
		if(result == 1)
		{
			EnemyStop();
		}
		else if(result == 2)
		{
			PlayerStop();
		}

		if(!AllGameDifinition.trainingFlag)
			_setBestScore();

		StartCoroutine(RunningResult(result));
	}

	/// <summary>
	/// Waits 3 seconds so the finish can play out, then shows the win or loss text and animations.
	/// On a loss it also shows the frozen finish time and sets goal.
	/// </summary>
	IEnumerator RunningResult(int result)
	{
		yield return new WaitForSeconds(3f);

		if(result == 1)
		{
			_setResultText("You win !");
			player.PlayerWin();
			enemy.EnemyLose();
		}
		else if(result == 2)
		{
            Debug.Log("you lose###");
			runTimeText.text = goalPastTime.Seconds.ToString() + " sec " + goalPastTime.Milliseconds.ToString();
			status = GameStatus.goal;
			_setResultText("You lose ...");
			player.PlayerLose();
			enemy.EnemyWin();
		}

	}

	/// <summary>
	/// Freezes the finish time at this moment and sets goal, which stops FixedUpdate's live time
	/// update.
	/// </summary>
	public void PlayerStop()
	{
		Debug.Log("player stop");
		player.PlayerStop();
		commonRun.SetRunningStatus(false);
		goalPastTime = System.DateTime.Now - startTime;
		Debug.Log("player stop " + goalPastTime);
		runTimeText.text = goalPastTime.Seconds.ToString() + " sec " + goalPastTime.Milliseconds.ToString();
		status = GameStatus.goal;
	}

	public void EnemyStop()
	{
		enemy.EnemyStop();
	}

	void _setResultText(string value)
	{
		resultText.gameObject.SetActive(true);
		resultText.text = value;
	}

	/// <summary>
	/// Compares seconds first and milliseconds only when the seconds are equal. With a best of 10 s
	/// 500 and a finish of 10 s 420, the best is replaced and saved at once.
	/// </summary>
	void _setBestScore()
	{
		Debug.Log("bestTimeSec : " + bestTimeSec);
		Debug.Log("bestTimeMsec : " + bestTimeMsec);
		Debug.Log("goalPastTime : " + goalPastTime);
		if(bestTimeSec > goalPastTime.Seconds || ( bestTimeSec == goalPastTime.Seconds && bestTimeMsec > goalPastTime.Milliseconds))
		{
			Debug.Log("running best update");
			bestScoreUpdateText.gameObject.SetActive(true);
			bestScoreUpdateText.text = "BEST SCORE !";
			isBestUpdate = true;

			PlayerPrefs.SetInt(Constants.runningBestScoreSecKey,goalPastTime.Seconds);
			PlayerPrefs.SetInt(Constants.runningBestScoreMsecKey,goalPastTime.Milliseconds);

			PlayerPrefs.Save();
		}

		_judgeNextStage();
	}

	/// <summary>
	/// Setting ready blocks further running input. A pass needs a time strictly below the pass
	/// time: with a pass time of 11 s 000, a finish of 10 s 999 passes, while exactly 11 s 000 ends
	/// in GameOver.
	/// </summary>
	void _judgeNextStage()
	{
		status = GameStatus.ready;

		if(!AllGameDifinition.trainingFlag)
			_setTotalPoint();

		if(goalPastTime.Seconds < AllGameDifinition.runningPassTime || ( goalPastTime.Seconds == AllGameDifinition.runningPassTime && goalPastTime.Milliseconds < AllGameDifinition.runningPassMsecTime))
		{
			Debug.Log("pass : " + goalPastTime);
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeRunning);

			AllGameDifinition.passString = AllGameDifinition.runningPassTime.ToString("00") + " sec " + AllGameDifinition.runningPassMsecTime.ToString("000");
			AllGameDifinition.resultString = goalPastTime.Seconds.ToString("00") + " sec " + goalPastTime.Milliseconds.ToString("000");
			AllGameDifinition.pointString = resultPoint.ToString() + " P";

			GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f ,false);
			if(AllGameDifinition.isDecathlon)
			{
				GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
			}
		}
		else
		{
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0],4);
		}
	}

	/// <summary>
	/// Score = time margin plus a difficulty bonus of 300, 500 or 800 (0 for any other difficulty)
	/// plus lucky-item points. The margin is weighted 10 per second and 0.01 per millisecond,
	/// doubled below 9 s. For a pass time of 11 s 000 and a finish of 10 s 500: (11 − 10) × 10 +
	/// (int)(−500 × 0.01) = 10 − 5 = 5, and at difficulty 1 the score is 505. A run slower than the
	/// pass time gives a negative margin.
	/// </summary>
	void _setTotalPoint()
	{

		int difiPoint = 0;
		if(AllGameDifinition.difficulty == 0)
		{
			difiPoint = 300;
		}
		else if(AllGameDifinition.difficulty == 1)
		{
			difiPoint = 500;
		}
		else if(AllGameDifinition.difficulty == 2)
		{
			difiPoint = 800;
		}


		if(goalPastTime.Seconds >= 9)
		{
			resultPoint = (AllGameDifinition.runningPassTime - goalPastTime.Seconds) * 10 + (int)((AllGameDifinition.runningPassMsecTime - goalPastTime.Milliseconds) * 0.01);
		}
		else
		{
			resultPoint = (AllGameDifinition.runningPassTime - goalPastTime.Seconds) * 20 + (int)((AllGameDifinition.runningPassMsecTime - goalPastTime.Milliseconds) * 0.02);
		}
		resultPoint += difiPoint;
		resultPoint += luckyItemBonusPoint;

        // In decathlon mode points go to the running total; otherwise they are granted as
        // experience.
        if(AllGameDifinition.isDecathlon)
        {
			_setDecathlonTotalPoint();
		}
        else
        {
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);

		}

		// PlayerPrefs returns the given null default when no name is stored, and the first two
		// branches below send ranking data only when a name exists.
		string userName = PlayerPrefs.GetString (Constants.userNameKey,null);

		Debug.Log("ranking send ### : " + AllGameDifinition.playListCurrentNum);

		if(isBestUpdate && isDecathlonBestUpdate)
		{
			if(userName != null)
			{
				Debug.Log("ranking send double");
                // Converts the finish to float seconds, for example 10 s 420 ms becomes 10.42.
                float goalTime = goalPastTime.Seconds + goalPastTime.Milliseconds / 1000f;
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName,AllGameDifinition.rankingKeyName, goalTime , AllGameDifinition.totalPoint);
			}
		}
		else if(isBestUpdate)
		{
			if(userName != null)
			{
				Debug.Log("ranking send single");
                float goalTime = goalPastTime.Seconds + goalPastTime.Milliseconds / 1000f;
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName,AllGameDifinition.rankingKeyName, goalTime,0);
			}
		}
		else if(isDecathlonBestUpdate)
		{
			SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName,AllGameDifinition.rankingKeyName, 0 , AllGameDifinition.totalPoint);
		}

		PlayerPrefs.Save();
	}
	/// <summary>
	/// Adds this run's points to the decathlon total. Only on the last game of the list is the
	/// total checked against the best for a list of 3, 5 or 12 games and saved if it is higher.
	/// playListCurrentNum is advanced afterwards in every case, so the last-game check must come
	/// before the increment.
	/// </summary>
	void _setDecathlonTotalPoint()
	{
		AllGameDifinition.totalPoint += resultPoint;
		totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
		int playListCount = AllGameDifinition.playListCount;

		Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
		Debug.Log("_setDecathlonTotalPoint " + playListCount);
		Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
		if(AllGameDifinition.playListCurrentNum == playListCount)
		{
            //ベスト更新判断
            int totalBestPoint = 0;
			if(playListCount == 3)
			{
				totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			}
			else if(playListCount == 5)
			{
				totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			}
			else if(playListCount == 12)
			{
				totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}


            //ベスト更新
            if (AllGameDifinition.totalPoint > totalBestPoint)
            {
            	isDecathlonBestUpdate = true;
				if(playListCount == 3)
				{
					PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
				}
				else if(playListCount == 5)
				{
					PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
				}
				else if(playListCount == 12)
				{
					PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
				}
			}
		}

		AllGameDifinition.playListCurrentNum++;
	}

	/// <summary>
	/// Shows the item canvas that Awake created hidden.
	/// </summary>
	public void OpenItemCanvas()
	{
		itemCanvas.SetActive(true);
	}
}
