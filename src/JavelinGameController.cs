/*
 * Runs one javelin event of three attempts. At startup it lays out the ground and three hidden
 * lucky items and shows a how-to-play canvas. After that, UI handlers and collaborators call in to
 * move it through GameStatus. While the status is ready, a circular gauge swings up and down, and
 * its fill sets the throw value. Each attempt ends either in JudgePoint with a measured distance
 * or in SetGameStatus(4) as a fault; both record a result for the current playCount, retry after
 * attempts one and two, and run the final judgement after the third. The record distance and
 * decathlon totals are kept in PlayerPrefs, and the earned points go to experience or to the
 * decathlon total and the ranking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class JavelinGameController : MonoBehaviour {

    /// <summary>
    /// The integer values matter: SetGameStatus switches on the same numbers 1 to 5, and
    /// OnTriggerEnter2D passes (int)GameStatus.end to it.
    /// </summary>
    private enum GameStatus : int
    {
        none = 0,
        ready = 1,
        start = 2,
        throwing = 3,
        flying=4,
        end=5
    }

    /// <summary>
    /// Holds the side tapped last, so RightTap and LeftTap ignore a repeat of the same side and
    /// running needs alternating taps; it starts as none, so the first tap on either side counts.
    /// </summary>
    private enum TapPoint : int
    {
        none = 0,
        right = 1,
        left = 2
    }

    public AudioClip clip;

    public GameObject playerObj;

    private JavelinPlayer Player;
    private PlayerRun commonRun;
    private GameObject mainCamera;
    private MoveToPlayer camera;
    public JavelinSpear Spear;

    public Button ThrowButton;

    private GameObject itemCanvas;

    public Canvas ButtonCanvas;
    public Canvas PauseCanvas;
    public Button PauseButton;

    /// <summary>
    /// isBestUpdate is set by _bestScoreUpdate and isDecathlonBestUpdate by
    /// _setDecathlonTotalPoint; _judgeTotalScore reads both to choose which values go to the
    /// ranking.
    /// </summary>
    private bool isBestUpdate;
    private bool isDecathlonBestUpdate;

    //ラッキーアイテムボーナス点
    private int luckyItemBonusPoint;

    //ラッキーアイテムフィールド配置
    private GameObject luckyItemObj1;
    /// <summary>
    /// The three lucky item instances made by _createField; they are shown or hidden together,
    /// never one at a time.
    /// </summary>
    private GameObject luckyItemObj2;
    private GameObject luckyItemObj3;



    //記録テキスト
    public Text firstScoreText;
    public Text secondScoreText;
    public Text thirdScoreText;
    public Text bestScoreText;
    public Text passScoreText;
    public Text totalScoreTitleText;
    public Text totalScoreText;
    public Text totalBestScoreTitleText;
    public Text totalBestScoreText;
    /// <summary>
    /// bestScore is the saved record read at Start; currentBestScore is the longest throw of this
    /// session, starting at 0; gameBestScore starts at the saved record and rises with each longer
    /// throw, driving the "BEST SCORE !" banner.
    /// </summary>
    private float bestScore;
    private float currentBestScore;
    private float gameBestScore;
    public Text bestScoreUpdateText;

    //サークルゲージ
    public Image circleGuage;
    public Image circleGuageUra;
    /// <summary>
    /// Direction flag for changeCircleGuage: false while the fill rises, true while it falls.
    /// </summary>
    private bool guageDown;

    //移動距離計算用
    private float startPos;
    /// <summary>
    /// startPos comes from SetStartPosition and endPos from JudgePoint; JavelinFinish scales their
    /// difference into metres.
    /// </summary>
    private float endPos;

    /// <summary>
    /// Attempt number 1 to 3; it picks the score text to fill and decides between a retry and the
    /// final judgement, and it is raised only after each result is handled.
    /// </summary>
    private int playCount;

    private GameStatus gameStatus;
    private TapPoint tapPoint;
    private int tapcount;

    /// <summary>
    /// X position of the fifth ground segment (60 with the spacing in _createField), used by
    /// _moveCamera as the camera's starting point.
    /// </summary>
    private float goalPosX;

    //Total Result用
    private int resultPoint;

    //Description
    private Sequence mySequence;
    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;
    /// <summary>
    /// False until the first SkipDescription; it decides whether skipping returns to the pause
    /// canvas or shows the start buttons.
    /// </summary>
    private bool isMainGamePlaying;

    // Use this for initialization
    void Awake () {
        // Made in Awake and kept hidden, so the canvas exists before any Start runs and
        // OpenItemCanvas only has to show it.
        GameObject itemCanvasPrefab = ResourceCache.Load("Common/ItemCanvas");
        itemCanvas = Instantiate(itemCanvasPrefab, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }

    public void OpenItemCanvas() {
        itemCanvas.SetActive(true);
    }

    void Start () {
        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
        // _createField runs first because it sets goalPosX and creates the lucky item objects that
        // RetryGame later hides.
        _createField();
        //競技の初期化
        AllGameDifinition.setJavelinInfo();

        // The run controller and the player script are both components on the same playerObj.
        Player = playerObj.GetComponent<JavelinPlayer>();
        commonRun = playerObj.GetComponent<PlayerRun>();
        mainCamera = GameObject.Find("Main Camera");
        camera = mainCamera.GetComponent<MoveToPlayer>();

        //初期値
        _setResult();
        // _setResult, just above, also hides the button canvas, so no start button shows while the
        // description is open.
        _setBestScore();
        _setPassScore();
        _setTotalGamePoint();
        // Starts at 1 because the switch statements in JavelinFinish and _javelinFlying map cases
        // 1, 2 and 3 to the three score texts.
        playCount = 1;

        // Forces the description canvas to a 1920x1080 rect centred at (960, 540) with unit scale,
        // so it covers a full-HD screen whatever the scene layout.
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960f,540f);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // On the first play the stored flag is 0: the skip toggle is hidden so the description
        // must be watched, and the flag is set to 1 so later sessions show the toggle.
        if(PlayerPrefs.GetInt(Constants.howToPlayShownJavelin, 0) == 0) {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownJavelin, 1);
        } else {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }
        DescriptionCanvas.gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
        // On platforms other than Android and iPhone the space bar throws like the throw button;
        // it is called in every status, so nothing here limits when it fires.
        if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
            if(Input.GetKeyDown(KeyCode.Space)) {
                JavelinThrow();
            }
        }

        // The gauge moves only while ready, so its fill freezes when the run starts, and that
        // frozen fill is what JavelinThrow later turns into the throw value.
        if(gameStatus == GameStatus.ready) {
            //サークルゲージを上下させる
            changeCircleGuage();
        }
    }

    /// <summary>
    /// Hides the start buttons and sets ready, which makes Update start swinging the gauge.
    /// </summary>
    public void StartGame() {
        ButtonCanvas.gameObject.SetActive(false);
        gameStatus = GameStatus.ready;
        Player.StartAction();
    }

    /// <summary>
    /// Repeats Start's description setup and starts the how-to-play, then puts the camera at
    /// goalPosX and uses mySequence to pan it to (-1, 2.8) over 11 s after a 2 s wait.
    /// </summary>
    private void _moveCamera() {
        if(PlayerPrefs.GetInt(Constants.howToPlayShownJavelin, 0) == 0) {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownJavelin, 1);
        } else {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960f, 540f);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        DescriptionCanvas.gameObject.SetActive(true);

        DescriptionCanvas.transform.Find("GameObject").GetComponent<JavelinHowToPlay>().StartHowToPlay();

        mainCamera.transform.position = new Vector3(goalPosX, 0, -10f);
        mySequence
            .AppendInterval(2.0f)
            .Append(
                mainCamera.transform.DOMove(new Vector3(-1f,2.8f,-10f),11.0f).OnComplete(()=> {
                    // Once the pan is done, each description element shrinks to 0.01 scale over 1
                    // s; the canvas is hidden when the last shrink completes.
                    DescriptionText.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
                    DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
                    DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
                    DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
                    DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
                    DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f).OnComplete(() => {
                        DescriptionCanvas.gameObject.SetActive(false);
                        Debug.Log("on complete 2");
                    });
                    // Camera following and the start buttons are turned on only if following is
                    // still off, so a skip that already enabled the camera does not show the
                    // buttons twice.
                    if(!mainCamera.GetComponent<MoveToPlayer>().isActiveAndEnabled) {
                        mainCamera.GetComponent<MoveToPlayer>().enabled = true;
                        ButtonCanvas.gameObject.SetActive(true);
                    }
                })
            );
    }

    /// <summary>
    /// Same closing steps as _moveCamera, but the camera pans from where it is to (5, 2.8) over 5
    /// s.
    /// </summary>
    private IEnumerator moveCameraToStart() {
        yield return new WaitForSeconds(2.0f);
        mainCamera.transform.DOMove(new Vector3(5f, 2.8f, -10f),5.0f).OnComplete(()=> {
            Debug.Log("on complete");
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector2(0.01f,0.01f),1.0f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector2(0.01f,0.01f), 1.0f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f);
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector2(0.01f, 0.01f), 1.0f).OnComplete(()=> {
                DescriptionCanvas.gameObject.SetActive(false);
                Debug.Log("on complete 2");
            });
            if(!mainCamera.GetComponent<MoveToPlayer>().isActiveAndEnabled) {
                mainCamera.GetComponent<MoveToPlayer>().enabled = true;
                ButtonCanvas.gameObject.SetActive(true);
            }
        });
    }

    public void SkipDescription() {
        // Acts only when the toggle has been switched on; setting isOn to false below raises the
        // toggle's value change again, and this guard makes that second call return at once.
        if(!DescriptionSkipToggle.isOn) {
            return;
        }
        DescriptionSkipToggle.isOn = false;
        DescriptionCanvas.gameObject.SetActive(false);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<JavelinHowToPlay>().EndDescription();
        // During a game the skip returns to the pause canvas it was opened from; the first skip
        // instead shows the start buttons and marks the game as playing.
        if(isMainGamePlaying) {
            PauseCanvas.gameObject.SetActive(true);
        } else {
            ButtonCanvas.gameObject.SetActive(true);
            isMainGamePlaying = true;
        }

        // Puts the camera at the same point moveCameraToStart pans to, then turns following back
        // on.
        mainCamera.transform.position = new Vector3(5f, 2.8f, -10f);
        camera.enabled = true;

    }

    /// <summary>
    /// Setting none stops the gauge; the pause button is disabled from the start of a run until
    /// RetryGame, so this is reached only between runs, and ClosePauseCanvas restores ready.
    /// </summary>
    public void OpenDescription() {
        PauseCanvas.gameObject.SetActive(true);
        gameStatus = GameStatus.none;
    }

    public void SendClosePauseCanvas() {
        // Reapplies the stored run setting, defaulting to 1, to the run controller.
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
    }

    public void ClosePauseCanvas() {
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
        PauseCanvas.gameObject.SetActive(false);
        gameStatus = GameStatus.ready;
    }

    /// <summary>
    /// In a decathlon it shows the running total and the saved best for a 3, 5 or 12 event list;
    /// any other list length shows 0 P.
    /// </summary>
    private void _setTotalGamePoint() {
        //得点
        if(AllGameDifinition.isDecathlon) {
            totalScoreText.text = AllGameDifinition.totalPoint.ToString() + " P";
            //max
            int totalBestPoint = 0;
            if(AllGameDifinition.playListCount == 3) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            } else if(AllGameDifinition.playListCount == 5) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            } else if(AllGameDifinition.playListCount == 12) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            totalBestScoreText.text = totalBestPoint.ToString() + " P";
        } else {
            //競技ではないときは見えないようにする
            totalScoreTitleText.gameObject.SetActive(false);
            totalScoreText.gameObject.SetActive(false);
            totalBestScoreTitleText.gameObject.SetActive(false);
            totalBestScoreText.gameObject.SetActive(false);
        }

    }

    private void _setResult() {
        ButtonCanvas.gameObject.SetActive(false);
        //初期化
        firstScoreText.text = "-";
        secondScoreText.text = "-";
        thirdScoreText.text = "-";
    }

    private void _setBestScore() {
        //セーブデータ取得
        bestScore = PlayerPrefs.GetFloat(Constants.javelinBestScoreKey,0f);
        int tempBestscore = (int)Math.Truncate(bestScore);
        float tempBestFloatScore = bestScore % 1;
        bestScoreText.text = tempBestscore.ToString() + " m " + tempBestFloatScore.ToString("F3").Substring(2, 3);
        // The session best starts at 0 while gameBestScore starts at the record, so the banner
        // shows only for throws beyond the saved record.
        currentBestScore = 0;
        gameBestScore = bestScore;
        bestScoreUpdateText.gameObject.SetActive(false);
    }

    private void _setPassScore() {
        // Same whole-metre plus three-digit format as the record text, applied to the pass
        // distance.
        int tempPassScore = (int)Math.Truncate(AllGameDifinition.passJavelinDistance);
        float tempPassFloatScore = AllGameDifinition.passJavelinDistance % 1;
        passScoreText.text = tempPassScore.ToString() + " m " + tempPassFloatScore.ToString("F3").Substring(2, 3);
    }

    private void _createField() {
        GameObject normalGround = ResourceCache.Load("Javelin/groundObj");
        GameObject stopGround = ResourceCache.Load("Javelin/groundCameraStopObj");
        GameObject startGround = ResourceCache.Load("Javelin/groundStartObj");
        GameObject goalGround = ResourceCache.Load("Javelin/groundGoalObj");

        //ラッキーアイテムオブジェクト
        GameObject luckyItem = ResourceCache.Load("Javelin/LuckyItem");

        // pos.x gets 10 added before each placement, so segment i sits at x = 10 * (i + 1).
        Vector3 pos = new Vector3(0, -3.1f, 0);


        //固まり数
        int startCount = 3;
        int goalCount = 5;
        
        int groundCount = 50;

        // Random.Range with int bounds excludes the top value: item 1 lands on segment 14 or 15,
        // item 2 on 17 to 20 and item 3 on 22 or 23, so the three never share a segment.
        int luckyItemPos1 = UnityEngine.Random.Range(14, 16);
        int luckyItemPos2 = UnityEngine.Random.Range(17, 21);
        int luckyItemPos3 = UnityEngine.Random.Range(22, 24);

        // Runs for segments 0 to 51, which makes 52 segments from x = 10 to x = 520.
        for (int currentLen = 0; currentLen <= groundCount + 1; currentLen++) {
            pos.x += 10;

            // Segments 0 to 5 form the run-up: segment 3 is the camera-stop ground, segment 5 is
            // the start ground whose x (60) becomes goalPosX, and the rest are normal ground.
            if(currentLen <= goalCount) {
                if (currentLen == goalCount) {
                    goalPosX = pos.x;
                    Instantiate(startGround, pos, Quaternion.identity);
                } else if (currentLen == startCount) {
                    Instantiate(stopGround, pos, Quaternion.identity);
                } else {
                    Instantiate(normalGround, pos, Quaternion.identity);
                }
            } else {
                // Every segment from 6 on is landing ground; all item positions are above 5, so
                // the three items are always created here, at y = -5.49.
                Instantiate(goalGround, pos, Quaternion.identity);

                if (currentLen == luckyItemPos1) {
                    Vector3 addPos = pos;
                    addPos.y = -5.49f;
                    luckyItemObj1 = Instantiate(luckyItem, addPos, Quaternion.identity);
                    luckyItemObj1.SetActive(false);
                } else if (currentLen == luckyItemPos2) {
                    Vector3 addPos = pos;
                    addPos.y = -5.49f;
                    luckyItemObj2 = Instantiate(luckyItem, addPos, Quaternion.identity);
                    luckyItemObj2.SetActive(false);
                } else if (currentLen == luckyItemPos3) {
                    Vector3 addPos = pos;
                    addPos.y = -5.49f;
                    luckyItemObj3 = Instantiate(luckyItem, addPos, Quaternion.identity);
                    luckyItemObj3.SetActive(false);
                }
            }
            
        }

        //初期状態はランダムに表示しておく
        if(UnityEngine.Random.Range(1,5) == 1) {
            // Range(1, 5) returns 1 to 4, so the items are visible on the first attempt with odds
            // of 1 in 4; RetryGame hides them before later attempts.
            luckyItemObj1.SetActive(true);
            luckyItemObj2.SetActive(true);
            luckyItemObj3.SetActive(true);
        }


    }

    //ラッキーアイテムヒット
    public void HitLuckyItem() {
        // Each hit adds 300, and nothing shown resets the sum, so hits across all attempts add up;
        // _judgeTotalScore adds the sum to resultPoint.
        luckyItemBonusPoint += 300;
    }

    public void CanStartRunning() {
        // Forwards to the run controller so the chosen run type is applied.
        commonRun.setRunType();
    }

    public void RunButtonClick() {
        // The first press while ready starts the run: the pause button is disabled, running is
        // turned on, a rocket start of 550 is given and the status moves to start, which freezes
        // the gauge; any other press, in any status, counts as a running click.
        if(gameStatus == GameStatus.ready) {
            PauseButton.interactable = false;
            commonRun.SetRunningStatus(true);
            gameStatus = GameStatus.start;
            Player.StartRunning();
            commonRun.RocketStart(550f);
        } else {
            commonRun.RunningClick();
        }
    }

    public void TimingButtonClick() {
        // Same start as RunButtonClick; later presses go to the timing run instead of a running
        // click.
        if (gameStatus == GameStatus.ready) {
            PauseButton.interactable = false;
            commonRun.SetRunningStatus(true);
            gameStatus = GameStatus.start;
            Player.StartRunning();
            commonRun.RocketStart(550f);
        } else {
            commonRun.RunningTimingRun();
        }
    }

    public void RightTap() {
        // The first tap while ready starts the run and also counts one timing run; later
        // alternating taps go through _tapCountUp as running clicks.
        if(tapPoint != TapPoint.right) {
            tapPoint = TapPoint.right;
            if (gameStatus == GameStatus.ready) {
                PauseButton.interactable = false;
                commonRun.SetRunningStatus(true);
                gameStatus = GameStatus.start;
                Player.StartRunning();
                commonRun.RocketStart(550f);
                commonRun.RunningTimingRun();
                tapcount++;
            } else {
                _tapCountUp();
            }
        }
    }

    public void LeftTap() {
        // Mirror of RightTap; only the order of the status change and SetRunningStatus differs.
        if (tapPoint != TapPoint.left) {
            tapPoint = TapPoint.left;
            if (gameStatus == GameStatus.ready) {
                PauseButton.interactable = false;
                gameStatus = GameStatus.start;
                commonRun.SetRunningStatus(true);
                Player.StartRunning();
                commonRun.RocketStart(550f);
                commonRun.RunningTimingRun();
                tapcount++;
            } else {
                _tapCountUp();
            }
        }
        
    }

    private void _tapCountUp() {
        // Alternating taps after the start count the same as a running-button click.
        commonRun.RunningClick();
    }

    public void JavelinThrow() {
        //投擲ボタンと一緒に呼び出す
        Player.JavelinThrow(circleGuage.fillAmount * 90f);
    }

    /// <summary>
    /// Collaborators report progress with the integer values of GameStatus; numbers outside 1 to 5
    /// are ignored.
    /// </summary>
    public void SetGameStatus(int type) {
        switch (type) {
            case 1:
                gameStatus = GameStatus.ready;
                break;
            case 2:
                // The throw button is enabled here; RetryGame disables it again for the next
                // attempt.
                gameStatus = GameStatus.start;
                ThrowButton.interactable = true;
                break;
            case 3:
                //投げた場合
                if(gameStatus == GameStatus.start) {
                    gameStatus = GameStatus.throwing;
                    commonRun.SetRunningStatus(false);
                }

                break;
            case 4:
                //やりが飛ぶ
                if (gameStatus == GameStatus.flying) {
                    return;
                }
                gameStatus = GameStatus.flying;
                // _javelinFlying records the fault and schedules the retry or the final judgement
                // before the player's foul handling runs.
                _javelinFlying();
                Player.JavelinThrowFoul();
                break;
            case 5:
                gameStatus = GameStatus.end;
                break;
        }
    }

    public void SetStartPosition(float pos) {
        startPos = pos;
    }

    //結果判定開始
    public void JudgePoint(float position) {
        // Uses the startPos from the last SetStartPosition call; JavelinFinish records the attempt
        // and moves on.
        endPos = position;
        JavelinFinish(startPos, endPos);
    }
    //カメラを停止する
    public void CameraStop() {
        Debug.Log("camera stop");
        // Freezes the camera; RetryGame releases it with CameraStop(false).
        camera.CameraStop(true);
    }
    //矢を落下させる前に印とゲージを隠す
    public void SpearFalling() {
        Debug.Log("spear falling #####");
        // The gauges are hidden here and shown again in RetryGame.
        circleGuage.gameObject.SetActive(false);
        circleGuageUra.gameObject.SetActive(false);
        camera.SetJavelinFalling(true);
    }
    //結果を表示、ゲーム終了へ
    private void _javelinFlying() {
        // Marks the current attempt as a fault; a playCount past 3 changes no text.
        switch (playCount) {
            case 1:
                firstScoreText.text = "fault";
                break;
            case 2:
                secondScoreText.text = "fault";
                break;
            case 3:
                thirdScoreText.text = "fault";
                break;
            default:
                break;
        }
        // A fault counts as 0 m, but the call still runs, so on the third attempt the saved record
        // is checked even when that attempt is a fault.
        _setCurrentBestScore(0);

        // Attempts 1 and 2 retry; the third leads to the final judgement, and playCount is raised
        // only afterwards, so the checks against 3 see this attempt as 3.
        if(playCount <= 2) {
            StartCoroutine(RetryGame());
        } else {
            _judgeNextStage();
        }
        
        playCount++;
    }

    private void JavelinFinish(float start, float end) {
        //距離算出
        float distance = (end - start) * 0.45f;
        Debug.Log("Start : " + start);
        Debug.Log("End : " + end);
        Debug.Log("distance : " + distance);
        if(distance < 0) {
            distance = 0;
        }
        //少数点消し
        int tempScore = (int)Math.Truncate(distance);
        float floatScore = distance % 1;
        switch (playCount) {
            case 1:
                firstScoreText.text = tempScore.ToString() + " m " + floatScore.ToString("F3").Substring(2,3);
                break;
            case 2:
                secondScoreText.text = tempScore.ToString() + " m " + floatScore.ToString("F3").Substring(2, 3);
                break;
            case 3:
                thirdScoreText.text = tempScore.ToString() + " m " + floatScore.ToString("F3").Substring(2, 3);
                break;
        }

        // Updates the session best, and on the third attempt the saved record, before the banner
        // check and _judgeNextStage, which read these values.
        _setCurrentBestScore(distance);

        //ゲーム中ベストスコア判定
        if(gameBestScore < distance) {
            gameBestScore = distance;
            bestScoreUpdateText.gameObject.SetActive(true);
            bestScoreUpdateText.text = "BEST SCORE !";
        }

        // Same retry or final-judgement split as _javelinFlying; the playCount increment must stay
        // after both calls.
        if (playCount <= 2) {
            StartCoroutine(RetryGame());
        } else {
            _judgeNextStage();
        }

        playCount++;
    }

    IEnumerator RetryGame() {
        // The 2 s wait keeps the result on screen before the field is reset for the next attempt.
        yield return new WaitForSeconds(2.0f);
        // The fill restarts at 0 and the status returns to ready, so the gauge swings again from
        // empty.
        circleGuage.fillAmount = 0;
        gameStatus = GameStatus.ready;
        bestScoreUpdateText.gameObject.SetActive(false);
        circleGuage.gameObject.SetActive(true);
        circleGuageUra.gameObject.SetActive(true);

        //ラッキーアイテム非表示
        luckyItemObj1.SetActive(false);
        luckyItemObj2.SetActive(false);
        luckyItemObj3.SetActive(false);

        PauseButton.interactable = true;

        // The throw stays disabled until a collaborator reports status 2 again.
        ThrowButton.interactable = false;
        commonRun.ResetRunning(true); //リセットする
        commonRun.ResetStaminaBarSpeed();
        commonRun.setRunType();
        commonRun.SetRunningStatus(false);
        camera.CameraStop(false);
        // Sets the camera's orthographic size back to 12.
        mainCamera.GetComponent<Camera>().orthographicSize = 12f; //表示サイズを戻しておく
        Player.setDefaultPosition();
        Spear.setDefaultPosition();
    }

    /// <summary>
    /// Keeps the longest distance of the session; on the third attempt it saves that distance as
    /// the new record if it beats the one read at Start, except in training. For example a record
    /// of 60 and attempts of 55, 62 and a fault give a session best of 62, which is saved.
    /// </summary>
    private void _setCurrentBestScore(float distance) {
        Debug.Log("best : " + bestScore + " : current best : " + currentBestScore + " : " + playCount);
        //ベストスコア判定
        if(currentBestScore < distance) {
            currentBestScore = distance;
        }
        if(playCount == 3 && bestScore < currentBestScore) {
            Debug.Log("best score update");
            if(!AllGameDifinition.trainingFlag) {
                _bestScoreUpdate(currentBestScore);
            }
        }

    }

    //ゲーム中に獲得した得点を計算して、プレイヤー経験値に足す
    private void _judgeTotalScore() {
        //難易度点数
        int difficultyPoint = 0;

        // Difficulty 0, 1 and 2 give 300, 500 and 800 points; any other value gives 0.
        if(AllGameDifinition.difficulty == 0) {
            difficultyPoint = 300;
        } else if(AllGameDifinition.difficulty == 1) {
            difficultyPoint = 500;
        } else if(AllGameDifinition.difficulty == 2) {
            difficultyPoint = 800;
        }

        //実績点
        //90mboarder
        if(currentBestScore < 90) {
            // With a pass distance of 70, a best of 80 gives 10 and a best of 95 gives (95 - 70) *
            // 2 = 50, because from 90 m the excess counts double; a best below the pass gives a
            // negative value, and the int cast truncates toward zero.
            resultPoint = (int)(currentBestScore - AllGameDifinition.passJavelinDistance);
        } else {
            resultPoint = (int)((currentBestScore - AllGameDifinition.passJavelinDistance) * 2);
        }

        
        resultPoint += difficultyPoint;

        //ラッキーアイテムを取ったら得点
        resultPoint += luckyItemBonusPoint;

        // In a decathlon the points go to the shared total; otherwise they go to player
        // experience.
        if (AllGameDifinition.isDecathlon) {
            _setDecathlonTotalPoint();
        } else {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }

        //ランキング送信
        string userName = PlayerPrefs.GetString(Constants.userNameKey,null);
        //ベストスコア更新ので降順ので送信
        if(isBestUpdate && isDecathlonBestUpdate) {
            // GetString returns the null default when no name is stored, so nothing is sent
            // without a name. With both bests updated, the distance and the decathlon total are
            // sent; with one, the other value is sent as 0; with neither, nothing is sent.
            if(userName != null) {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, currentBestScore, AllGameDifinition.totalPoint);
            }
        } else if(isBestUpdate) {
            if (userName != null) {
                Debug.Log("ranking send single");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, currentBestScore, 0);
            }
        } else if (isDecathlonBestUpdate) { 
            if (userName != null) {
                Debug.Log("ranking send decathlon only");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
            }
        }
    }

    /// <summary>
    /// Adds this event's points to the shared decathlon total. When the current index equals the
    /// list length, this is the last event, so the total is compared with the saved best for a 3, 5
    /// or 12 event list and saved if higher. The index always advances afterwards.
    /// </summary>
    private void _setDecathlonTotalPoint() {
        AllGameDifinition.totalPoint += resultPoint;
        totalScoreText.text = AllGameDifinition.totalPoint.ToString() + " P";
        int max = AllGameDifinition.playListCount;
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + max);
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
        if (AllGameDifinition.playListCurrentNum == max) {
            int totalBestPoint = 0;
            if(max == 3) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey,0);
            } else if(max == 5) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            } else if (max == 12) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }

            if (AllGameDifinition.totalPoint > totalBestPoint) {
                isDecathlonBestUpdate = true;
                //save
                if(max == 3) {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                } else if (max == 5) {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                } else if (max == 12) {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }
            }
        }

        AllGameDifinition.playListCurrentNum++;
    }

    private void _bestScoreUpdate(float distance) {
        // The flag is read by _judgeTotalScore, which runs later in the same third attempt; Save
        // writes the new record to disk at once.
        isBestUpdate = true;
        PlayerPrefs.SetFloat(Constants.javelinBestScoreKey, distance);
        PlayerPrefs.Save();
    }

    private void _judgeNextStage() {
        //スコアを全部送る
        if(!AllGameDifinition.trainingFlag) {
            _judgeTotalScore();
        }
        
        // The event counts as passed when the best of the three attempts reaches the pass
        // distance; a tie also passes.
        if(AllGameDifinition.passJavelinDistance <= currentBestScore) {
            //次のゲーム解放
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeJavelin);
            //リザルト表示
            int tempPassScore = (int)Math.Truncate(AllGameDifinition.passJavelinDistance);
            float tempPassFloatScore = AllGameDifinition.passJavelinDistance % 1;
            int tempResultScore = (int)Math.Truncate(currentBestScore);
            float tempResultFloatScore = currentBestScore % 1;
            // The pass and result strings use the same metres-and-three-digits format as the
            // on-screen scores.
            AllGameDifinition.passString = tempPassScore.ToString() + " m " + tempPassFloatScore.ToString("F3").Substring(2, 3);
            AllGameDifinition.resultString = tempResultScore.ToString() + " m " + tempResultFloatScore.ToString("F3").Substring(2, 3);
            AllGameDifinition.pointString = resultPoint.ToString() + " P";
            // Both outcomes hand the first entry of the play list and a value of 4 to the
            // StageController component on this object.
            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f, false);
            if (AllGameDifinition.isDecathlon) {
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }
        } else {
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
        }
        
    }

    /// <summary>
    /// The fill moves 0.02 per frame, so a full sweep takes 50 frames (about 0.83 s at 60 fps).
    /// Image clamps fillAmount to 0 to 1, so a step past either end lands exactly on 1 or 0 and the
    /// equality checks can fire. Each turn costs one frame with no movement.
    /// </summary>
    private void changeCircleGuage() {
        if(!circleGuage.enabled) {
            circleGuage.enabled = true;
        }
        
        if(!guageDown && circleGuage.fillAmount < 1) {
            circleGuage.fillAmount += 0.02f;
        } else if(!guageDown && circleGuage.fillAmount == 1) {
            guageDown = true;
        } else if(guageDown && circleGuage.fillAmount > 0) {
            circleGuage.fillAmount -= 0.02f;
        } else if(guageDown && circleGuage.fillAmount == 0) {
            guageDown = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Only a spear entering during throwing ends the attempt; triggers in any other status, or
        // from objects with other tags, are ignored.
        if(gameStatus != GameStatus.throwing) {
            return;
        }

        if(other.tag != "Spear") {
            return;
        }

        // The spear finishes its throw first, then the status becomes end through the same entry
        // point the collaborators use.
        Spear.FinishThrow();
        SetGameStatus((int)GameStatus.end);
        
    }
}
