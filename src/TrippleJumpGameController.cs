/*
 * Runs one triple-jump event. It builds the ground strip and distance markers, shows the
 * how-to-play canvas, then moves through a GameStatus state machine driven by UI callbacks,
 * SetGameStatus calls from other components and a landing trigger on this object's collider. While
 * the status is ready, a circle gauge swings between empty and full, and its fill sets the jump
 * angle. Each attempt ends after three landings, or early on a fault. Up to three attempts are
 * played; the best distance is then judged against the pass distance, saved, turned into points
 * and sent to ranking. Attempt and hop counters plus static AllGameDifinition values carry state
 * between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TrippleJumpGameController : MonoBehaviour
{
    /// <summary>
    /// Round states: ready means waiting for the first run input with the gauge moving, start means
    /// running, jumping means in the air, flying means a fault, and end means a hop has landed or
    /// the round is over.
    /// </summary>
    private enum GameStatus
    {
        none,
        ready,
        start,
        jumping,
        flying,
        end,
    };

    /// <summary>
    /// Last side tapped, so RightTap and LeftTap can require alternating sides.
    /// </summary>
    private enum TapPoint
    {
        none,
        right,
        left,
    };

    public AudioClip clip;
    public AudioClip landingClip;
    /// <summary>
    /// Set by this class and by SetGameStatus; OnTriggerEnter2D counts a landing only while this is
    /// jumping.
    /// </summary>
    private TrippleJumpGameController.GameStatus gameStatus;
    private BoxCollider2D col;
    public GameObject playerObj;
    private TrippleJumpPlayer player;

    private PlayerRun commonRun;

    private GameObject mainCamera;
    private MoveToPlayer camera;
    public Button JumpButton;
    public Canvas ButtonCanvas;
    private GameObject itemCanvas;

    /// <summary>
    /// Set by _judgeBestScore and _setDecathlonTotalPoint, then read by _setTotalGamePoint to
    /// choose which ranking values are sent.
    /// </summary>
    private bool isBestUpdate;
    private bool isDecathlonBestUpdate;

    /// <summary>
    /// Guards PlayerJump. SetGameStatus(2) sets it true, each jump clears it for 0.5 s, and
    /// RetryGame clears it until the next run.
    /// </summary>
    private bool jumpButtonCanClick;
    public Text bestScoreText;

    public Text passScoreText;
    public Text firstScoreText;
    public Text secondScoreText;
    public Text thirdScoreText;
    public Text totalPointText;
    public Text totalPointTitleText;
    public Text bestTotalPointTitleText;
    public Text bestTotalPointText;

    public Text bestUpdateText;
    private float currentBestScore;
    /// <summary>
    /// Starts as the stored best and rises within the session, so "BEST SCORE !" appears only when
    /// an attempt beats everything so far.
    /// </summary>
    private float gameBestScore;
    /// <summary>
    /// World x where the jump began, supplied through SetStartPosition; jumpFinish measures the
    /// distance from it.
    /// </summary>
    private float startPos;
    private float endPos;
    /// <summary>
    /// Best distance in metres over this round's attempts; _judgeNextStage judges and saves this
    /// value.
    /// </summary>
    private float currentPoint;
    /// <summary>
    /// Attempt number, starting at 1. It picks the score row to fill and is incremented after each
    /// attempt is recorded.
    /// </summary>
    private int playCount;
    /// <summary>
    /// Landings in the current attempt; the third one finishes the attempt.
    /// </summary>
    private int jumpCount;
    /// <summary>
    /// Points from _setTotalGamePoint, reused by _judgeNextStage for the result text and the
    /// decathlon score.
    /// </summary>
    private int resultPoint;

    /// <summary>
    /// World x of the jump-point tile, set by _createField and used for the distance markers and
    /// the camera's starting position.
    /// </summary>
    private float goalPosX;

    private TapPoint tapPoint;
    private int tapcount;

    private Sequence mySequence;
    

    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;

    public Text HowToText;
    public Text HowToTextSub;

    public Image circleGuage;
    public Image CircleGuageUraImg;

    // Use this for initialization
    void Awake()
    {
        // The item canvas is created once here and kept hidden until OpenItemCanvas activates it.
        GameObject obj = ResourceCache.Load("Common/ItemCanvas");
        itemCanvas = Instantiate(obj, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }

    public void OpenItemCanvas()
    {
        itemCanvas.SetActive(true);
    }

    void Start()
    {
        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
        // The field is built first so that goalPosX and the distance markers exist before any
        // other setup.
        _createField();
        col = this.GetComponent<BoxCollider2D>();
        JumpButton.interactable = false;
        CircleGuageUraImg.gameObject.SetActive(false);
        

        // The landing trigger stays off until SetGameStatus(3), so nothing counts as a landing
        // while running.
        col.enabled = false;
        gameStatus = GameStatus.none;
        currentPoint = 0f;
        jumpCount = 0;
        this.playCount = 1;

        // Static game settings must be loaded before the pass score and total point labels below
        // read them.
        AllGameDifinition.setTrippleJumpInfo();
        player = playerObj.GetComponent<TrippleJumpPlayer>();
        commonRun = playerObj.GetComponent<PlayerRun>();
        mainCamera = GameObject.Find("Main Camera");
        camera = mainCamera.GetComponent<MoveToPlayer>();

        _setBestScore();
        _setPassScore();
        _setTotalPoint();
        _setDefaultUi();

        // Forces the description canvas to a centred 1920x1080 layout before it is shown.
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960f, 540f);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);



        // On the first visit the skip toggle is hidden and the shown flag is stored, so later
        // visits offer the skip toggle.
        if (PlayerPrefs.GetInt(Constants.howToPlayShownTrippleJump, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownTrippleJump, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }
        DescriptionCanvas.gameObject.SetActive(true);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<TrippleJumpHowToPlay>().StartHowToPlay();
    }

    void Update()
    {
        // The Space key triggers a jump outside the Unity editor; in the editor it is ignored.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            if (Input.GetKey("p"))
            {

            }


            if (Input.GetKeyDown(KeyCode.Space))
            {
                this.PlayerJump();
            }
        }

        // The gauge moves one step per frame, so its speed depends on frame rate.
        if (this.gameStatus == GameStatus.ready)
        {
            changeCircleGuage();
        }
    }

    /// <summary>
    /// Hides the start buttons, shows the gauge and enters ready, where the first run input begins
    /// the run.
    /// </summary>
    public void GameStart()
    {
        ButtonCanvas.gameObject.SetActive(false);

        circleGuage.gameObject.SetActive(true);
        CircleGuageUraImg.gameObject.SetActive(true);

        this.gameStatus = GameStatus.ready;
        // Random.Range(1, 11) returns an integer from 1 to 10, so without item types 1 or 2 the
        // Oikaze effect has a 1 in 10 chance.
        if (AllGameDifinition.gameItemType == 1 || AllGameDifinition.gameItemType == 2 || UnityEngine.Random.Range(1, 11) == 1)
        {
            this.player.transform.Find("Oikaze").gameObject.SetActive(true);
            this.commonRun.SetOikaze(true);
        }

        player.StartAction();
    }

    /// <summary>
    /// Places the camera at the jump-point tile, then after 2 s pans it back to x = -1 over 9 s
    /// while the description plays.
    /// </summary>
    private void _moveCamera()
    {
        GameObject objCamera = GameObject.Find("Main Camera");
        // Same first-visit rule for the skip toggle as in Start.
        if (PlayerPrefs.GetInt(Constants.howToPlayShownTrippleJump, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownTrippleJump, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960f, 540f);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        DescriptionCanvas.gameObject.SetActive(true);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<TrippleJumpHowToPlay>().StartHowToPlay();
        objCamera.transform.position = new Vector3(goalPosX, 2.8f, -10);
        // When the pan ends, the description elements shrink to 0.01 scale over 1 s; the canvas is
        // hidden when the image's shrink finishes.
        mySequence.AppendInterval(2).Append(objCamera.transform.DOMove(new Vector3(-1, 2.8f, -10), 9.0f, false)
            .OnComplete(() =>
            {
                Debug.Log("on complete");
                DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                HowToText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                HowToTextSub.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f).OnComplete(
                    () =>
                    {
                        this.DescriptionCanvas.gameObject.SetActive(false);
                        Debug.Log("on complete 2");
                    });
                
                // Camera following and the start buttons are turned on only if MoveToPlayer is not
                // already active.
                if (!objCamera.GetComponent<MoveToPlayer>().isActiveAndEnabled)
                {
                    objCamera.GetComponent<MoveToPlayer>().enabled = true;
                    ButtonCanvas.gameObject.SetActive(true);
                }
            }));
    }

    /// <summary>
    /// Waits 2 s, then pans the main camera to the origin over 25 s and runs the same
    /// shrink-and-hide ending, without the HowToText elements.
    /// </summary>
    private IEnumerator moveCameraToStart()
    {
        yield return new WaitForSeconds(2f);
        mainCamera.transform.DOMove(new Vector3(0, 0, -10), 25f, false)
            .OnComplete(() =>
            {
                Debug.Log("on complete");

                DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
                DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f).OnComplete(
                    () =>
                    {
                        this.DescriptionCanvas.gameObject.SetActive(false);
                        Debug.Log("on complete 2");
                    });

                if (!mainCamera.GetComponent<MoveToPlayer>().isActiveAndEnabled)
                {
                    camera.enabled = true;
                    ButtonCanvas.gameObject.SetActive(true);
                }
            });
    }


    /// <summary>
    /// Ends the description at once: the toggle is reset, the description is stopped, the camera
    /// snaps to the origin and following and the start buttons are enabled.
    /// </summary>
    public void SkipDescription()
    {
        DescriptionSkipToggle.isOn = false;
        DescriptionCanvas.gameObject.SetActive(false);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<TrippleJumpHowToPlay>().EndDescription();
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        camera.enabled = true;
        ButtonCanvas.gameObject.SetActive(true);
    }

    public void OpenDescription()
    {
        DescriptionCanvas.gameObject.SetActive(true);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<TrippleJumpHowToPlay>().StartHowToPlay();
    }

    /// <summary>
    /// Reapplies the stored run setting, defaulting to 1, when the pause canvas closes.
    /// </summary>
    public void SendClosePauseCanvas()
    {
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
    }



    /// <summary>
    /// In a decathlon, shows the running total and the stored best for the current list length;
    /// other list lengths show 0. Outside a decathlon all four total labels are hidden.
    /// </summary>
    private void _setTotalPoint()
    {
        if (AllGameDifinition.isDecathlon)
        {
            totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
            int bestScore = 0;
            if (AllGameDifinition.playListCount == 3)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (AllGameDifinition.playListCount == 5)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (AllGameDifinition.playListCount == 12)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            bestTotalPointText.text = bestScore.ToString() + " P";
        }
        else
        {
            totalPointText.gameObject.SetActive(false);
            totalPointTitleText.gameObject.SetActive(false);
            bestTotalPointTitleText.gameObject.SetActive(false);
            bestTotalPointText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the per-round UI: the gauge and best banner are hidden and all three attempt rows
    /// show "-".
    /// </summary>
    private void _setDefaultUi()
    {
        bestUpdateText.gameObject.SetActive(false);

        circleGuage.gameObject.SetActive(false);
        CircleGuageUraImg.gameObject.SetActive(false);

        firstScoreText.text = "-";
        secondScoreText.text = "-";
        thirdScoreText.text = "-";
    }

    /// <summary>
    /// Shows the stored best as whole metres plus three fraction digits. Example: 12.3456 gives cm
    /// = 0.3456, "F3" formats it as "0.346", and Substring(2, 3) keeps "346", giving "12m346".
    /// </summary>
    private void _setBestScore()
    {
        float bestScore = PlayerPrefs.GetFloat(Constants.trippleJumpBestScoreKey, 0f);
        float cm = bestScore % 1f;

        this.currentBestScore = 0f;
        this.gameBestScore = bestScore;
        bestScoreText.text = (int)System.Math.Truncate(bestScore) + "m" + cm.ToString("F3").Substring(2, 3);
    }

    private void _setPassScore()
    {
        passScoreText.text = AllGameDifinition.trippleJumpPassDistance.ToString() + "m000";
    }

    /// <summary>
    /// Lays 26 tiles, for i from 0 to 25, at x = 10 * (i + 1), so the first tile is at x = 10.
    /// </summary>
    private void _createField()
    {
        GameObject groundPrefabObj = ResourceCache.Load("TrippleJump/groundObj");
        GameObject groundCanJumpPrefabObj = ResourceCache.Load("TrippleJump/ground_canJump");
        GameObject groundCanJumpPointPrefabObj = ResourceCache.Load("TrippleJump/ground_jump");
        GameObject groundPrefabStartObj = ResourceCache.Load("LongJump/groundSandStartObj");
        GameObject groundPrefabFinishObj = ResourceCache.Load("LongJump/groundSandObj");
        Vector3 pos = new Vector3(0, 0, 0);

        // With these indices, tile i = 4 (x = 50) is the can-jump tile, i = 6 (x = 70) the jump
        // point, i = 10 (x = 110) the sand start, other tiles below 11 plain ground, and i = 11 to
        // 25 sand.
        int total = 25;
        int pointNum = 4;
        int goalNum = 4 + 2;
        int sandNum = 4 + 6;
        int sandUnder = 4 + 7;


        for (int i = 0; i <= total; i++)
        {
            pos.x = pos.x + 10;

            if (i == pointNum)
            {
                Instantiate(groundCanJumpPrefabObj, pos, Quaternion.identity);
            }
            else if (i == goalNum)
            {
                // With the spacing above, goalPosX is 70.
                goalPosX = pos.x;
                Instantiate(groundCanJumpPointPrefabObj, pos, Quaternion.identity);
            }
            else if (i == sandNum)
            {
                Instantiate(groundPrefabStartObj, pos, Quaternion.identity);
            }
            else if (i < sandUnder)
            {
                Instantiate(groundPrefabObj, pos, Quaternion.identity);
            }
            else
            {
                Instantiate(groundPrefabFinishObj, pos, Quaternion.identity);
            }
        }

        // Markers are placed after the loop because they depend on goalPosX.
        _setMeterObj(goalPosX);
    }

    /// <summary>
    /// Places the "Common/10m", "Common/20m" and "Common/30m" markers before the jump point at y =
    /// -1.53.
    /// </summary>
    private void _setMeterObj(float goalPosX)
    {
        float firstPosX = 0;

        GameObject obj;
        for (int i = 1; i <= 3; i++)
        {
            string path = "Common/" + i + "0m";
            obj = ResourceCache.Load(path);
            // With goalPosX = 70: (70 - 2 - 0) / 10 = 6.8, so i = 1 gives x = 20.4, i = 2 gives
            // 13.6 and i = 3 gives 6.8.
            float posX = (goalPosX - 2f - firstPosX) / 10f * (4f - i);
            Instantiate(obj, new Vector3(posX, -1.53f, 0), Quaternion.identity);
        }
    }

    /// <summary>
    /// The first press in ready starts the run with a rocket start; later presses go to PlayerRun
    /// as run clicks.
    /// </summary>
    public void RunButtonClick()
    {
        if (this.gameStatus == GameStatus.ready)
        {
            Debug.Log("first step");
            this.commonRun.SetRunningStatus(true);
            this.gameStatus = GameStatus.start;
            player.StartRunning();
            commonRun.RocketStart(600f);
        }
        else
        {
            this.commonRun.RunningClick();
        }
    }

    /// <summary>
    /// Same start as RunButtonClick, but later presses go to PlayerRun's timing run.
    /// </summary>
    public void TimingButtonClick()
    {
        if (this.gameStatus == GameStatus.ready)
        {
            this.commonRun.SetRunningStatus(true);
            this.gameStatus = GameStatus.start;
            player.StartRunning();
            commonRun.RocketStart(600f);
        }
        else
        {
            this.commonRun.RunningTimingRun();
        }
    }

    /// <summary>
    /// A tap on the same side as the last tap is ignored, so speed comes from alternating sides. In
    /// ready the tap also starts the run; otherwise it counts as a run click.
    /// </summary>
    public void RightTap()
    {
        if (this.tapPoint != TapPoint.right)
        {
            this.tapPoint = TapPoint.right;

            if (this.gameStatus == GameStatus.ready)
            {
                this.commonRun.SetRunningStatus(true);
                this.gameStatus = GameStatus.start;
                player.StartRunning();
                commonRun.RocketStart(600f);
                commonRun.RunningTimingRun();
                this.tapcount++;
            }
            else
            {
                _tapCountUp();
            }
        }
    }

    /// <summary>
    /// Mirror of RightTap for the left side.
    /// </summary>
    public void LeftTap()
    {
        if (this.tapPoint != TapPoint.left)
        {
            this.tapPoint = TapPoint.left;

            if (this.gameStatus == GameStatus.ready)
            {
                this.commonRun.SetRunningStatus(true);
                this.gameStatus = GameStatus.start;
                player.StartRunning();
                commonRun.RocketStart(600f);
                commonRun.RunningTimingRun();
                this.tapcount++;
            }
            else
            {
                _tapCountUp();
            }
        }
    }

    private void _tapCountUp()
    {
        this.commonRun.RunningClick();
    }

    /// <summary>
    /// Launches a jump at an angle taken from the gauge, for example a fill of 0.5 gives 45. The
    /// guard is cleared and restored 0.5 s later, which blocks repeated presses in that window but
    /// allows the later hops.
    /// </summary>
    public void PlayerJump()
    {
        if (!jumpButtonCanClick)
        {
            return;
        }
        jumpButtonCanClick = false;

        // The camera is unlocked and smoothed, and the Oikaze effect is removed before the jump.
        this.camera.CameraStop(false);
        this.camera.SetLerpFlag(true);
        player.transform.Find("Oikaze").gameObject.SetActive(false);
        this.commonRun.SetOikaze(false);
        this.gameStatus = GameStatus.jumping;
        this.commonRun.SetRunningStatus(false);
        this.player.PlayerJump(circleGuage.fillAmount * 90f);
        StartCoroutine(CanJumpButtonClick());
    }

    private IEnumerator CanJumpButtonClick()
    {
        yield return new WaitForSeconds(0.5f);
        jumpButtonCanClick = true;
    }

    /// <summary>
    /// Called by other components with integer codes: 1 ready, 2 start with the jump button
    /// enabled, 3 jumping with the landing trigger enabled, 4 fault, 5 end.
    /// </summary>
    public void SetGameStatus(int type)
    {
        if (type == 1)
        {
            this.gameStatus = GameStatus.ready;
        }
        else if (type == 2)
        {
            this.gameStatus = GameStatus.start;
            jumpButtonCanClick = true;
            this.camera.CameraStop(true);
            this.JumpButton.interactable = true;
            CircleGuageUraImg.gameObject.SetActive(true);
        }
        else if (type == 3)
        {
            this.gameStatus = GameStatus.jumping;
            this.commonRun.SetRunningStatus(false);
            this.col.enabled = true;
        }
        else if (type == 4)
        {
            // A repeated fault signal is ignored, so a fault is recorded once per attempt.
            if (this.gameStatus == GameStatus.flying)
            {
                return;
            }
            this.gameStatus = GameStatus.flying;
            this.player.JumpFault();
            _jumpFlying();
        }
        else if (type == 5)
        {
            this.gameStatus = GameStatus.end; ;
        }
    }

    public void CanStartRunning()
    {
        this.commonRun.setRunType();
    }

    public void JumpStart()
    {
        this.commonRun.SetRunningStatus(false);
    }

    public void SetStartPosition(float pos)
    {
        this.startPos = pos;
    }

    /// <summary>
    /// Counts a landing only for objects tagged Player while jumping. Status becomes end right
    /// away, so the same landing cannot be counted twice.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        if (this.gameStatus != GameStatus.jumping)
        {
            Debug.Log("ontrigger : " + this.gameStatus);
            return;
        }

        SingletonMonoBehaviour<AudioSePlay>.Instance.SetLandingAudioSource(landingClip);
        this.gameStatus = GameStatus.end;
        this.jumpCount++;
        // Landings one and two continue to the next hop; the third finishes the attempt and
        // measures from startPos to the player's current x.
        if (this.jumpCount <= 2)
        {
            circleGuage.gameObject.SetActive(false);
            CircleGuageUraImg.gameObject.SetActive(false);
            Debug.Log("jumping : " + this.jumpCount);
            this.player.TrippleJumping();
        }
        else
        {
            this.endPos = player.transform.position.x;
            Debug.Log("start : " + this.startPos);
            Debug.Log("end : " + this.endPos);
            this.player.JumpFinish();
            this.jumpFinish(this.startPos, this.endPos);
        }
    }

    /// <summary>
    /// Writes "fault" in the current attempt's row. Attempts 1 and 2 schedule a retry; attempt 3
    /// judges the best distance recorded so far.
    /// </summary>
    private void _jumpFlying()
    {
        switch (playCount)
        {
            case 1:
                firstScoreText.text = "fault";
                break;
            case 2:
                secondScoreText.text = "fault";
                break;
            case 3:
                thirdScoreText.text = "fault";
                break;
        }

        if (playCount <= 2)
        {
            StartCoroutine(RetryGame());
        }
        else
        {
            _judgeNextStage(this.currentPoint);
        }

        player.FlyingPlayer();
        // playCount rises before RetryGame resumes 3 s later, so the next attempt uses the next
        // row.
        playCount++;
    }

    /// <summary>
    /// Converts world distance to metres at 5 units per metre and clamps negatives to 0. Example:
    /// start 100, end 160 gives 12 m, shown as "12m000".
    /// </summary>
    private void jumpFinish(float start, float end)
    {
        float distance = (end - start) / 5f;
        if (distance < 0)
        {
            distance = 0;
        }
        switch (playCount)
        {
            case 1:
                float cm = distance % 1f;
                firstScoreText.text = (int)System.Math.Truncate(distance) + "m" + cm.ToString("F3").Substring(2, 3);
                break;
            case 2:
                cm = distance % 1f;
                secondScoreText.text = (int)System.Math.Truncate(distance) + "m" + cm.ToString("F3").Substring(2, 3);
                break;
            case 3:
                cm = distance % 1f;
                thirdScoreText.text = (int)System.Math.Truncate(distance) + "m" + cm.ToString("F3").Substring(2, 3);
                break;
        }

        // Only the best attempt is kept for judging.
        if(distance > this.currentPoint)
        {
            this.currentPoint = distance;
        }

        if(this.gameBestScore < distance)
        {
            this.gameBestScore = distance;
            this.bestUpdateText.gameObject.SetActive(true);
            this.bestUpdateText.text = "BEST SCORE !";
        }

        // Attempts 1 and 2 retry after 3 s; attempt 3 judges the round with the best distance.
        if (playCount <= 2)
        {
            Debug.Log("retry game");
            StartCoroutine(RetryGame());
        }
        else
        {
            _judgeNextStage(this.currentPoint);
        }

        playCount++;
    }

    /// <summary>
    /// After 3 s, returns the player to the start and resets the gauge, counters, jump button,
    /// collider and run state for another attempt.
    /// </summary>
    private IEnumerator RetryGame()
    {
        yield return new WaitForSeconds(3f);
        this.gameStatus = GameStatus.ready;

        bestUpdateText.gameObject.SetActive(false);
        circleGuage.gameObject.SetActive(true);
        CircleGuageUraImg.gameObject.SetActive(true);

        jumpCount = 0;
        player.setDefaultPosition();
        this.camera.CameraStop(false);
        jumpButtonCanClick = false;
        this.JumpButton.interactable = false;
        CircleGuageUraImg.gameObject.SetActive(true);
        

        this.col.enabled = false;
        // The Oikaze roll is repeated for each attempt, with the same odds as GameStart.
        if (AllGameDifinition.gameItemType == 1 || AllGameDifinition.gameItemType == 2 || UnityEngine.Random.Range(1, 11) == 1)
        {
            this.player.transform.Find("Oikaze").gameObject.SetActive(true);
            this.commonRun.SetOikaze(true);
        }
        this.commonRun.ResetRunning(true);
        this.commonRun.ResetStaminaBarSpeed();
        this.commonRun.setRunType();
        this.commonRun.SetRunningStatus(false);
    }

    /// <summary>
    /// In training mode, saving the best and awarding points are skipped. The pass check uses
    /// &gt;=, so a distance equal to the pass distance passes and unlocks the next game.
    /// </summary>
    private void _judgeNextStage(float distance)
    {
        if (!AllGameDifinition.trainingFlag)
        {
            _judgeBestScore();
            _setTotalGamePoint(distance);
        }

        if (distance >= AllGameDifinition.trippleJumpPassDistance)
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeTrippleJump);
            AllGameDifinition.passString = AllGameDifinition.trippleJumpPassDistance.ToString() + "m000";
            float cm = distance % 1f;
            AllGameDifinition.resultString = (int)System.Math.Truncate(distance) + "m" + cm.ToString("F3").Substring(2, 3);
            AllGameDifinition.pointString = resultPoint.ToString() + " P";
            // The stage result is reported for the first entry of the play list with a 4 s delay.
            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4.0f, false);

            if (AllGameDifinition.isDecathlon)
            {
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }
        }
        else
        {
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4.0f);
        }
    }

    /// <summary>
    /// Points = base for difficulty (300, 500 or 800; 0 for any other difficulty) plus the metres
    /// beyond the pass distance times 10 below 19 m, or times 20 from 19 m. If the pass distance
    /// were 12, at difficulty 1 a 15 m jump gives 30 + 500 = 530 and 20 m gives 160 + 500 = 660.
    /// The (int) cast truncates toward zero, and distances below the pass distance subtract points.
    /// </summary>
    private void _setTotalGamePoint(float distance)
    {
        int basePoint = 0;
        if (AllGameDifinition.difficulty == 0)
        {
            basePoint = 300;
        }
        else if (AllGameDifinition.difficulty == 1)
        {
            basePoint = 500;
        }
        else if (AllGameDifinition.difficulty == 2)
        {
            basePoint = 800;
        }

        if (distance < 19f)
        {
            resultPoint = (int)((distance - AllGameDifinition.trippleJumpPassDistance) * 10);
        }
        else
        {
            resultPoint = (int)((distance - AllGameDifinition.trippleJumpPassDistance) * 20);
        }
        resultPoint = resultPoint + basePoint;

        // Decathlon points go into the running total; otherwise they are awarded as experience.
        if (AllGameDifinition.isDecathlon)
        {
            _setDecathlonTotalPoint();
        }
        else
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }

        // PlayerPrefs returns the null default when no name is stored, and then no ranking data is
        // sent.
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        // Sends the distance, the decathlon total, or both, depending on which bests were beaten;
        // the unused value is sent as 0.
        if (isBestUpdate && isDecathlonBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, distance, AllGameDifinition.totalPoint);
            }
        }
        else if (isBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send single");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, distance, 0);
            }
        }
        else if (isDecathlonBestUpdate && userName != null)
        {
            SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
        }
    }

    /// <summary>
    /// Adds this event's points to the static decathlon total. After the last event of the list,
    /// the total is compared with the stored best for lists of 3, 5 or 12 and saved if higher.
    /// </summary>
    private void _setDecathlonTotalPoint()
    {
        AllGameDifinition.totalPoint += resultPoint;
        totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
        int totalCount = AllGameDifinition.playListCount;
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + totalCount);
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
        if (AllGameDifinition.playListCurrentNum == totalCount)
        {
            int bestScore = 0;
            if (totalCount == 3)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (totalCount == 5)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (totalCount == 12)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }

            if (AllGameDifinition.totalPoint > bestScore)
            {
                isDecathlonBestUpdate = true;
                if (totalCount == 3)
                {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (totalCount == 5)
                {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (totalCount == 12)
                {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }
            }
        }
        // Incremented on every call, so the next event in the list sees its own position.
        AllGameDifinition.playListCurrentNum++;
    }

    /// <summary>
    /// Compares the round's best distance with the stored best and saves it immediately when
    /// beaten.
    /// </summary>
    private void _judgeBestScore()
    {
        Debug.Log("current score : " + currentPoint);
        float bestScore = PlayerPrefs.GetFloat(Constants.trippleJumpBestScoreKey, 0f);
        if (bestScore < currentPoint)
        {
            isBestUpdate = true;
            PlayerPrefs.SetFloat(Constants.trippleJumpBestScoreKey, currentPoint);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Moves the fill up by 0.02 until full, then down to empty, and repeats. Image.fillAmount is
    /// clamped to 0..1, so the exact 1.0 and 0.0 checks are reached, each costing one extra frame
    /// to turn around.
    /// </summary>
    private void changeCircleGuage()
    {
        if (!circleGuage.enabled)
        {
            circleGuage.enabled = true;
        }
        if (!guageDown && circleGuage.fillAmount < 1.0f)
        {
            circleGuage.fillAmount += 0.02f;
        }
        else if (!guageDown && circleGuage.fillAmount == 1.0f)
        {
            guageDown = true;
        }
        else if (guageDown && circleGuage.fillAmount > 0f)
        {
            circleGuage.fillAmount -= 0.02f;
        }
        else if (guageDown && circleGuage.fillAmount == 0f)
        {
            guageDown = false;
        }
    }

    /// <summary>
    /// True while the gauge is moving down.
    /// </summary>
    private bool guageDown = false;
}
