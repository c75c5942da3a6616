/*
 * Runs one long-jump event in a Unity scene. It builds the track from cached prefabs, opens the
 * how-to-play canvas, and then drives a state machine held in gameStatus through ready, run, jump
 * and landing or failure. Tap and button handlers pass run input to the PlayerRun component and
 * jump input to LongJumpPlayer, and the MoveToPlayer camera follower is switched on and off around
 * the jump. A trigger contact while jumping, or a failure reported through SetGameStatus, records
 * the attempt. After three attempts the longest distance is scored, saved to PlayerPrefs, sent for
 * ranking and handed to StageController, with settings and decathlon totals shared through the
 * static AllGameDifinition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;

// ロングジャンプ用ゲームコントローラ
public class LongJumpGameController : MonoBehaviour
{

    /// <summary>
    /// Given to the AudioPlay singleton in Start.
    /// </summary>
    public AudioClip clip;
    /// <summary>
    /// Played through AudioSePlay when the player enters this object's trigger during a jump.
    /// </summary>
    public AudioClip landingClip;

    /// <summary>
    /// This object's trigger. It is enabled at take-off and disabled again in RetryGame, so
    /// landings register only after a jump has begun.
    /// </summary>
    private BoxCollider2D col;

    public GameObject playerObj;

    /// <summary>
    /// Jump actions and position of playerObj, fetched in Start.
    /// </summary>
    private LongJumpPlayer player;

    /// <summary>
    /// Running, stamina and Oikaze logic on playerObj, shared by every tap and button handler.
    /// </summary>
    private PlayerRun commonRun;

    private GameObject mainCamera;

    /// <summary>
    /// MoveToPlayer on the main camera; whether it is enabled decides whether the camera follows
    /// the player.
    /// </summary>
    private MoveToPlayer camera;
    public Canvas ButtonCanvas;

    public Button PauseButton;

    public Canvas PauseCanvas;

    public Button JumpButton;

    private GameObject itemCanvas;

    /// <summary>
    /// Set by _judgeBestScore and read by _setTotalGamePoint to choose which values go to the
    /// ranking.
    /// </summary>
    private bool isBestUpdate = false;   // ベスト更新フラグ

    /// <summary>
    /// Set only when the last event of a decathlon list beats the stored total for that list
    /// length.
    /// </summary>
    private bool isDecathlonBestUpdate = false;   // デカスロンでベスト更新フラグ


    // ロングジャンプゲームシステム

    private int resultPoint = 0; // リザルトポイント

    /// <summary>
    /// Starts at the saved best and rises with each attempt in this scene, so the BEST SCORE banner
    /// compares against both.
    /// </summary>
    private float gameBestScore = 0;   // ゲーム中ベストスコア

    //幸運の輝石判定
    private int luckyItemBonusPoint = 0;

    //隠し幸運の輝石オブジェクト
    private GameObject luckyItemObj1;
    /// <summary>
    /// Both stones are placed on sand tiles by _createField and stay hidden until PlayerFalling
    /// shows them.
    /// </summary>
    private GameObject luckyItemObj2;

    // UI部分
    public Text bestScoreText;
    public Text passScoreText;
    public Text firstScoreText;
    public Text secondScoreText;
    public Text thirdScoreText;
    public Text totalPointTitleText;
    public Text totalPointText;

    public Text bestTotalPointTitleText;
    public Text bestTotalPointText;

    public Text bestUpdateText;


    /// <summary>
    /// Player x at take-off, set through SetStartPosition and measured against endPos at landing.
    /// </summary>
    private float startPos;
    private float endPos;
    /// <summary>
    /// Longest distance in metres over the attempts so far. It stays 0 when every attempt fails.
    /// </summary>
    private float currentPoint = 0;

    /// <summary>
    /// 1-based attempt number from 1 to 3, raised after each attempt is recorded.
    /// </summary>
    private int playCount = 0;

    private GameStatus gameStatus;

    /// <summary>
    /// Last side tapped. A repeat tap on the same side is ignored, so running needs alternating
    /// taps. RetryGame does not reset it.
    /// </summary>
    private TapPoint tapPoint = TapPoint.none;
    private int tapcount = 0;

    private Sequence mySequence;

    //---新ヘルプ用の変数
    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;  //スキップするかどうかのトグル
    /// <summary>
    /// Becomes true after the first skip, so later skips reopen the pause canvas instead of the
    /// start buttons.
    /// </summary>
    private bool isMainGamePlaying = false; //メインゲーム画面で遊んでいるかフラグ

    /// <summary>
    /// X of the jump-line tile, which is 90 with the current loop. It is where the intro camera pan
    /// starts and the basis for the meter markers.
    /// </summary>
    private float goalPosX;

    // ゲージマネージャからゲージのイメージを取ってくる
    public Image circleGuage;
    public Image CircleGuageUraImg;

    /// <summary>
    /// Direction of the gauge sweep: false fills, true empties.
    /// </summary>
    private bool guageDown = false;

    /// <summary>
    /// The first PlayerJump call of an attempt launches the jump, and the second calls PlayerJumpUp
    /// and sets isJumpUp. Later calls are ignored. RetryGame clears both flags.
    /// </summary>
    private bool isFirstJump;
    private bool isJumpUp;

    /// <summary>
    /// Ordinals run from none = 0 to end = 6. SetGameStatus matches only ready and start by
    /// ordinal.
    /// </summary>
    private enum GameStatus
    {
        none,   // 初期化前
        ready,  // スタート時
        start,  // ゲーム開始時
        jumpStart,  // ジャンプスタート時
        jumping,    // ジャンプ中
        flying,     // 失敗して飛んでいる時

        end,    // 終了
    }

    private enum TapPoint
    {
        none,
        right,
        left
    }

    // Use this for initialization
    void Awake()
    {
        // The item canvas is created hidden before Start runs and is opened later by
        // OpenItemCanvas.
        var obj = ResourceCache.Load("Common/ItemCanvas");
        itemCanvas = Instantiate(obj, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }

    void Start()
    {

        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);

        // ゲームのフィールドを生成
        _createField();

        // 当たり判定
        col = GetComponent<BoxCollider2D>();

        // The jump button stays locked until SetGameStatus(start) enables it.
        JumpButton.interactable = false;

        CircleGuageUraImg.gameObject.SetActive(false);
        col.enabled = false;

        gameStatus = GameStatus.none;



        currentPoint = 0;

        // Attempts are counted from 1 to match the score slots in jumpFinish and _jumpFlying.
        playCount = 1;

        AllGameDifinition.setJumpInfo();

        player = playerObj.GetComponent<LongJumpPlayer>();

        // 走る部分
        commonRun = playerObj.GetComponent<PlayerRun>();

        // カメラ
        mainCamera = GameObject.Find("Main Camera");
        camera = mainCamera.GetComponent<MoveToPlayer>();

        // スコアを設定する部分

        _setBestScore();
        _setPassScore();

        _setTotalPoint();

        // Hides the start buttons and gauges until StartGame or a skip shows them.
        _setDefaultUi();

        //ヘルプ要素のセット
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
        // Sets a centred 1920×1080 rect for the help canvas. _moveCamera sets the same values
        // again.
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);




        // A stored flag shows the skip toggle from the second visit on. On the first visit the
        // toggle is hidden and the visit is recorded.
        if (PlayerPrefs.GetInt(Constants.howToPlayShownLongJump, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownLongJump, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        // Start ends with the help canvas open and the state still none; nothing here begins play.
        DescriptionCanvas.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

        // Keyboard path off mobile: Space calls PlayerJump directly.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {//pで最OK 確認用
            if (Input.GetKey("p"))
            {

            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                PlayerJump();
            }
        }

        // ゲージ変更
        if (gameStatus == GameStatus.ready)
        {
            // The gauge moves only in ready. Once a run handler sets start, the fill stops
            // changing, so unless the state returns to ready, PlayerJump reads the value held when
            // the run began.
            changeCircleGuage();
        }

    }

    // ゲーム開始時
    public void StartGame()
    {
        ButtonCanvas.gameObject.SetActive(false);

        circleGuage.gameObject.SetActive(true);

        CircleGuageUraImg.gameObject.SetActive(true);

        gameStatus = GameStatus.ready;
        // Oikaze is forced on for item types 1 and 2 and is otherwise a 1-in-10 roll, since
        // Random.Range(1, 11) yields 1 to 10.
        if (AllGameDifinition.gameItemType == 1 || AllGameDifinition.gameItemType == 2 || Random.Range(1, 11) == 1)
        {
            player.transform.Find("Oikaze").gameObject.SetActive(true);
            commonRun.SetOikaze(true);
        }
        player.StartAction();
    }


    //スキップボタンを押した時の挙動(ゲームスタート)
    private void _moveCamera()
    {
        // Same first-visit check as Start, so after Start has run the toggle is shown here.
        if (PlayerPrefs.GetInt(Constants.howToPlayShownLongJump, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownLongJump, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

        DescriptionCanvas.gameObject.SetActive(true);

        DescriptionCanvas.transform.Find("GameObject").GetComponent<LongJumpHowToPlay>().StartHowToPlay();


        // The camera starts over the jump line and pans back toward the start.
        mainCamera.transform.position = new Vector3(goalPosX, 0, -10);

        // After a 2 s pause the camera travels for 11 s. Only then do the help elements shrink
        // over 1 s, and the canvas hides when the image tween ends.
        mySequence
            .AppendInterval(2f)
          .Append(mainCamera.transform.DOMove(new Vector3(-1, 2.8f, -10), 11f).OnComplete(() =>
          {
              DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

              DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

              DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

              DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

              DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

              DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f)
                             .OnComplete(() =>
                             {
                                 DescriptionCanvas.gameObject.SetActive(false);
                                 Debug.Log("on complete 2");
                             });


              // The follower and start buttons are turned on only if the follower is still off, so
              // a skip that already enabled it does not bring the buttons back.
              if (mainCamera.GetComponent<MoveToPlayer>().isActiveAndEnabled == false)
              {
                  mainCamera.GetComponent<MoveToPlayer>().enabled = true;
                  ButtonCanvas.gameObject.SetActive(true);
              }
          }));

    }

    /// <summary>
    /// Coroutine form of the intro pan: waits 2 s, moves the camera to the origin in 5 s, then
    /// shrinks and hides the help the same way.
    /// </summary>
    IEnumerator moveCameraToStart()
    {
        yield return new WaitForSeconds(2f);

        mainCamera.transform.DOMove(new Vector3(0, 0, -10), 5f).OnComplete(() =>
        {
            Debug.Log("on complete");
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);

            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f)
                           .OnComplete(() =>
                           {
                               DescriptionCanvas.gameObject.SetActive(false);
                               Debug.Log("on complete 2");
                           });


            if (mainCamera.GetComponent<MoveToPlayer>().isActiveAndEnabled == false)
            {
                camera.enabled = true;
                ButtonCanvas.gameObject.SetActive(true);
            }
        });
    }

    //次わかっているという場合に使う
    public void SkipDescription()
    {
        // Runs only while the toggle is on. Switching it off makes a repeat call return here.
        if (!DescriptionSkipToggle.isOn) return;

        DescriptionSkipToggle.isOn = false; //再度押されないように
        DescriptionCanvas.gameObject.SetActive(false);

        //カバーを開いて解説を終了する
        DescriptionCanvas.transform.Find("GameObject").GetComponent<LongJumpHowToPlay>().EndDescription();

        // The first skip shows the start buttons. Later skips, made during play, bring back the
        // pause canvas.
        if (isMainGamePlaying)
        {
            PauseCanvas.gameObject.SetActive(true);
        }
        else
        {
            ButtonCanvas.gameObject.SetActive(true);
        }

        if (isMainGamePlaying == false) isMainGamePlaying = true;

        // Snaps the camera to the start position and turns the follower on.
        mainCamera.transform.position = new Vector3(0, 0, -10);
        camera.enabled = true;
    }

    public void OpenDescription()
    {
        // Status none stops the gauge in Update until ClosePauseCanvas sets ready again.
        gameStatus = GameStatus.none;
        PauseCanvas.gameObject.SetActive(true);
    }

    public void SendClosePauseCanvas()
    {
        // Reapplies the stored run setting, defaulting to 1, without closing the pause canvas.
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
    }

    public void ClosePauseCanvas()
    {
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
        PauseCanvas.gameObject.SetActive(false);
        // Resumes the gauge by returning to ready, whatever the state was before the pause.
        gameStatus = GameStatus.ready;
    }

    private void _setTotalPoint()
    {
        // A decathlon shows the running total and the stored best for 3-, 5- or 12-event lists;
        // any other length shows a best of 0. Outside a decathlon all four total texts are hidden.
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
                bestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0); ;
            }
            else if (AllGameDifinition.playListCount == 12)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);

            }
            bestTotalPointText.text = bestScore.ToString() + " P";
        }
        else
        {
            totalPointTitleText.gameObject.SetActive(false);
            totalPointText.gameObject.SetActive(false);
            bestTotalPointTitleText.gameObject.SetActive(false);
            bestTotalPointText.gameObject.SetActive(false);
        }

    }

    // 表示されているUI要素を初期地に変更
    private void _setDefaultUi()
    {
        ButtonCanvas.gameObject.SetActive(false);
        bestUpdateText.gameObject.SetActive(false);
        circleGuage.gameObject.SetActive(false);
        CircleGuageUraImg.gameObject.SetActive(false);

        // A dash marks each attempt slot until it is filled with a distance or "fault".
        firstScoreText.text = "-";
        secondScoreText.text = "-";
        thirdScoreText.text = "-";
    }

    private void _setBestScore()
    {
        float bestScore = PlayerPrefs.GetFloat(Constants.jumpBestScoreKey, 0);

        // Example: 7.4567 gives 7 and a fraction of 0.4567. "F3" yields "0.457" and Substring(2,
        // 3) keeps "457", which is shown as 7m457.
        float resultBest = bestScore % 1;

        // Seeds the in-scene best that jumpFinish compares against for the banner.
        gameBestScore = bestScore;

        bestScoreText.text = (int)System.Math.Truncate(bestScore) + "m" + resultBest.ToString("F3").Substring(2, 3);
    }

    private void _setPassScore()
    {
        // The pass distance is shown with a fixed 000 fraction, e.g. 7 becomes 7m000.
        passScoreText.text = AllGameDifinition.passDistance.ToString() + "m000";
    }

    private void _createField()
    {
        var groundObject = ResourceCache.Load("LongJump/groundObj");
        var canJumpLine = ResourceCache.Load("LongJump/ground_canJump");
        var jumpLine = ResourceCache.Load("LongJump/ground_jump");
        var groundSandStartLine = ResourceCache.Load("LongJump/groundSandStartObj");
        var groundSandObject = ResourceCache.Load("LongJump/groundSandObj");
        var luckyItem = ResourceCache.Load("LongJump/Mogura");

        Vector3 obstaclePos = new Vector3(0, 0, 0);
        // The loop builds 21 tiles, i = 0 to 20, one per 10 units. X is advanced before placing,
        // so tile i sits at 10(i+1).
        int defaultJumpLine = 20;  //ジャンプライン20に設定

        // Tile roles: 6 is the can-jump line (x 70), 8 the jump line (x 90), 9 the sand start (x
        // 100), and 10 upward is sand.
        int canJumpLineCount = 6;
        int jumpLineCount = 8;
        int groundSandStartLineCount = 9;
        int groundSandLineStart = 10;

        // Integer Random.Range excludes its upper bound, so the first stone lands on tile 11–14
        // and the second on 15–19. Both fall inside the sand run, so both objects are created
        // every time.
        int luckyItemCount1 = UnityEngine.Random.Range(11, 15);
        int luckyItemCount2 = UnityEngine.Random.Range(15, 20);

        for (int i = 0; i <= defaultJumpLine; i++)
        {
            obstaclePos.x += 10f;
            if (i == canJumpLineCount)
            {
                Instantiate(canJumpLine, obstaclePos, Quaternion.identity);
            }
            else if (i == jumpLineCount)
            {
                // goalPosX is taken from this tile, so it is 90 unless the counts change.
                goalPosX = obstaclePos.x;
                Instantiate(jumpLine, obstaclePos, Quaternion.identity);
            }
            else if (i == groundSandStartLineCount)
            {
                Instantiate(groundSandStartLine, obstaclePos, Quaternion.identity);
            }
            else if (i < groundSandLineStart)
            {
                // The remaining tiles before 10, which are 0–5 and 7, are plain ground.
                Instantiate(groundObject, obstaclePos, Quaternion.identity);
            }
            else
            {
                Instantiate(groundSandObject, obstaclePos, Quaternion.identity);

                if (i == luckyItemCount1)
                {
                    var pos = obstaclePos;
                    // The stone is placed at the player's starting height.
                    pos.y = playerObj.transform.position.y;
                    luckyItemObj1 = Instantiate(luckyItem, pos, Quaternion.identity);
                    luckyItemObj1.SetActive(false);
                }

                if (i == luckyItemCount2)
                {
                    var pos = obstaclePos;
                    pos.y = playerObj.transform.position.y;

                    luckyItemObj2 = Instantiate(luckyItem, pos, Quaternion.identity);
                    luckyItemObj2.SetActive(false);
                }
            }
        }
        //メートルのオブジェクトを表示する
        _setMeterObj(goalPosX);
    }

    public void CameraStop()
    {
        camera.CameraStop(true);
    }

    private void _setMeterObj(float goalPosX)
    {
        var startPos = 0f;
        for (int i = 1; i <= 3; i++)
        {
            // Loads Common/10m, Common/20m and Common/30m in turn.
            var obj = ResourceCache.Load("Common/" + i + "0m");
            // With goalPosX 90, (90 − 2) / 10 = 8.8, so 10m sits at 8.8 × 3 = 26.4, 20m at 17.6
            // and 30m at 8.8.
            var posX = ((goalPosX - 2f - startPos) / 10f) * (4f - i);

            Instantiate(obj, new Vector3(posX, -1.53f, 0f), Quaternion.identity);
        }

    }

    // プレイヤーの着地時に呼ばれる
    public void PlayerFalling()
    {
        circleGuage.gameObject.SetActive(false);
        CircleGuageUraImg.gameObject.SetActive(false);

        // Range(1, 4) yields 1 to 3, so both stones appear on one landing in three.
        if (UnityEngine.Random.Range(1, 4) == 1)
        {
            luckyItemObj1.SetActive(true);
            luckyItemObj2.SetActive(true);
        }
    }

    // 幸運の輝石にヒットした時に呼ばれる
    public void HitLuckyItem()
    {
        // Adds 300 per hit. The sum is not cleared between attempts, so hits from all three
        // attempts reach the final score.
        luckyItemBonusPoint = luckyItemBonusPoint + 300;
    }


    //走るボタンをクリック
    public void RunButtonClick()
    {
        // The first press in ready starts the run: it locks pause, sets start, starts the player
        // and calls RocketStart(700). A press in any other state only calls RunningClick.
        if (gameStatus == GameStatus.ready)
        {
            commonRun.SetRunningStatus(true);
            PauseButton.interactable = false;
            gameStatus = GameStatus.start;

            player.StartRunning();

            // ランニングスタート
            commonRun.RocketStart(700);
        }
        else
        {
            commonRun.RunningClick();
        }
    }

    //タイミングで走るボタンをクリック
    public void TimingButtonClick()
    {
        // Same start as RunButtonClick. Later presses call RunningTimingRun instead.
        if (gameStatus == GameStatus.ready)
        {
            PauseButton.interactable = false;
            commonRun.SetRunningStatus(true);
            gameStatus = GameStatus.start;

            player.StartRunning();

            // ランニングスタート
            commonRun.RocketStart(700);
        }
        else
        {
            commonRun.RunningTimingRun();
        }
    }

    public void RightTap()
    {
        // A same-side tap returns early, so only alternating taps count.
        if (tapPoint != TapPoint.right)
        {
            tapPoint = TapPoint.right;

            // The opening tap starts the run like the buttons and also sends one timing run. Later
            // alternating taps go through _tapCountUp.
            if (gameStatus == GameStatus.ready)
            {
                commonRun.SetRunningStatus(true);
                PauseButton.interactable = false;
                gameStatus = GameStatus.start;

                player.StartRunning();

                // ランニングスタート
                commonRun.RocketStart(700);

                // ランニングスタート
                commonRun.RunningTimingRun();

                tapcount++;
            }
            else
            {
                _tapCountUp();
            }
        }
    }

    public void LeftTap()
    {
        // Mirror of RightTap for the left side.
        if (tapPoint != TapPoint.left)
        {
            tapPoint = TapPoint.left;

            if (gameStatus == GameStatus.ready)
            {
                PauseButton.interactable = false;
                gameStatus = GameStatus.start;
                commonRun.SetRunningStatus(true);
                player.StartRunning();

                // ランニングスタート
                commonRun.RocketStart(700);

                // ランニングスタート
                commonRun.RunningTimingRun();

                tapcount++;
            }
            else
            {
                _tapCountUp();
            }
        }
    }

    private void _tapCountUp()
    {
        commonRun.RunningClick();
    }

    public void PlayerJump()
    {
        // Returns once the second-stage jump has been used in this attempt.
        if (isJumpUp) return;

        if (!isFirstJump)
        {
            isFirstJump = true;
        }
        else
        {
            // The second call runs PlayerJumpUp without touching the camera, collider or state.
            player.PlayerJumpUp();
            isJumpUp = true;
            return;
        }



        // The camera stops following and switches to lerp with jump settings 70 and 10. RetryGame
        // puts back 50 and 12.
        camera.CameraStop(false);
        camera.SetLerpFlag(true);
        camera.PlayerJumping(true, 70f, 10f);



        player.transform.Find("Oikaze").gameObject.SetActive(false);
        commonRun.SetOikaze(false);

        // The collider comes on at take-off, but OnTriggerEnter2D still needs status jumping,
        // which only SetGameStatus(3) sets.
        col.enabled = true;

        gameStatus = GameStatus.jumpStart;

        commonRun.SetRunningStatus(false);

        // A gauge fill of 0 to 1 becomes 0 to 90; e.g. fill 0.5 gives 45.
        player.PlayerJump(circleGuage.fillAmount * 90f); //ゲージ＊90
    }

    // ゲームステータスを変更
    public void SetGameStatus(int type)
    {

        // Cases 1 and 2 use enum ordinals. Cases 3 to 6 are bare codes: 3 jumping, 4 flying, 5
        // end, 6 jumpStart. These do not match the ordinals (jumping is 4, flying is 5), so
        // callers must pass the codes listed here.
        switch (type)
        {

            case (int)GameStatus.ready:
                gameStatus = GameStatus.ready;

                break;

            // ゲームスタート
            case (int)GameStatus.start:
                gameStatus = GameStatus.start;
                // The run has begun: the camera stops, the jump button unlocks and the back gauge
                // shows.
                camera.CameraStop(true);
                JumpButton.interactable = true;

                CircleGuageUraImg.gameObject.SetActive(true);

                break;

            // ジャンプしている状態
            case 3:
                gameStatus = GameStatus.jumping;
                col.enabled = true;
                break;

            // フォールしている状態
            case 4:
                // Ignores a second failure report, so a failed attempt is recorded and retried
                // only once.
                if (gameStatus == GameStatus.flying)
                {
                    return;
                }
                else
                {
                    gameStatus = GameStatus.flying;
                    _jumpFlying();

                    player.JumpFault();
                }
                break;

            // ゲーム終了
            case 5:
                gameStatus = GameStatus.end;
                break;

            // ジャンプをしていない状態
            case 6:
                // Gives the same state as a take-off in PlayerJump, minus the jump call and the
                // collider change.
                camera.CameraStop(true);
                gameStatus = GameStatus.jumpStart;
                commonRun.SetRunningStatus(false);
                break;
        }
    }

    //スピードを出すボタン
    public void CanStartRunning()
    {
        commonRun.setRunType();
    }

    public void SetStartPosition(float pos)
    {
        startPos = pos;
    }

    // アイテムキャンバスを開く
    public void OpenItemCanvas()
    {
        itemCanvas.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Only a contact while jumping counts. Setting end right away makes later contacts return
        // here, so each jump is measured once.
        if (gameStatus != GameStatus.jumping)
        {
            return;
        }

        if (other.tag == "Player")
        {
            SingletonMonoBehaviour<AudioSePlay>.Instance.SetLandingAudioSource(landingClip);
            gameStatus = GameStatus.end;

            endPos = player.transform.position.x;

            Debug.Log("start : " + startPos);
            Debug.Log("end : " + endPos);
            // jumpFinish scores with playCount before it is raised.
            jumpFinish(startPos, endPos);

            player.JumpFinish();

            commonRun.RemoveRunButton();
        }
    }


    //フォール　フォールしたら1回目、2回目を表示してリトライ
    private void _jumpFlying()
    {
        // playCount 1–3 picks the slot; any higher value writes nothing.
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

        // Attempts 1 and 2 retry after 3 s. The third goes to judging with the longest distance so
        // far, which is 0 if every attempt failed.
        if (playCount <= 2)
        {
            /* リトライ */
            StartCoroutine(RetryGame());
        }
        else
        {
            /* 次の処理 */
            _judgeNextStage(currentPoint);
        }

        playCount++;
    }


    private void jumpFinish(float start, float end)
    {

        // Distance in metres is world units divided by 6.5; e.g. start 60 and end 112 give 52 /
        // 6.5 = 8.0, shown as 8m000. A landing behind the start is clamped to 0.
        float result = (end - start) / 6.5f;

        if (result < 0)
        {
            result = 0f;
        }

        switch (playCount)
        {
            case 1:
                float resultFirst = result % 1;
                firstScoreText.text = (int)System.Math.Truncate(result) + "m" + resultFirst.ToString("F3").Substring(2, 3);
                break;
            case 2:
                float resultSecond = result % 1;
                secondScoreText.text = (int)System.Math.Truncate(result) + "m" + resultSecond.ToString("F3").Substring(2, 3);
                break;
            case 3:
                float resultThird = result % 1;
                thirdScoreText.text = (int)System.Math.Truncate(result) + "m" + resultThird.ToString("F3").Substring(2, 3);
                break;
        }


        // currentPoint keeps the longest attempt and feeds judging and the saved best.
        if (result > currentPoint)
        {
            currentPoint = result;
        }

        // The banner compares against gameBestScore, which includes earlier attempts in this
        // scene. The saved best is written only by _judgeBestScore after the third attempt.
        if (gameBestScore < result)
        {
            gameBestScore = result;
            bestUpdateText.gameObject.SetActive(true);
            bestUpdateText.text = "BEST SCORE !";
        }

        if (playCount <= 2)
        {
            /* リトライ */
            StartCoroutine(RetryGame());
        }
        else
        {
            /* 次の処理 */
            _judgeNextStage(currentPoint);
        }

        playCount++;
    }

    private IEnumerator RetryGame()
    {
        // Waits 3 s before resetting, so the landing or failure can play out.
        yield return new WaitForSeconds(3f);

        // Returns to ready, so the gauge sweeps again from its current fill and direction.
        gameStatus = GameStatus.ready;
        bestUpdateText.gameObject.SetActive(false);

        circleGuage.gameObject.SetActive(true);

        CircleGuageUraImg.gameObject.SetActive(true);

        // Re-arms the two-stage jump.
        isFirstJump = false;
        isJumpUp = false;

        // The stones hide again and may reappear on the next landing.
        luckyItemObj1.SetActive(false);
        luckyItemObj2.SetActive(false);

        player.setDefaultPosition();

        camera.PlayerJumping(false, 50f, 12f);
        mainCamera.GetComponent<Camera>().orthographicSize = 10f;

        Debug.Log("##" + AllGameDifinition.gameItemType);

        // Oikaze is re-rolled each attempt with the same rule as StartGame. It is switched on here
        // when rolled, and only PlayerJump turns it off.
        if (AllGameDifinition.gameItemType == 1 || AllGameDifinition.gameItemType == 2 || Random.Range(1, 11) == 1)
        {
            player.transform.Find("Oikaze").gameObject.SetActive(true);
            commonRun.SetOikaze(true);
        }

        PauseButton.interactable = true;
        JumpButton.interactable = false;

        // The collider stays off until the next take-off.
        col.enabled = false;


        //ランニングのリセット
        commonRun.ResetRunning(true);
        commonRun.ResetStaminaBarSpeed();
        commonRun.setRunType();

        commonRun.SetRunningStatus(false);

    }

    private void _judgeNextStage(float distance)
    {
        // Training skips the best-score save, points and ranking, so resultPoint stays 0 in the
        // result string. _judgeBestScore must run first because it sets isBestUpdate, which
        // _setTotalGamePoint reads.
        if (!AllGameDifinition.trainingFlag)
        {
            // 1.ベストスコアかどうか
            _judgeBestScore();

            // 2.合計ポイント
            _setTotalGamePoint(distance);

        }

        // 次の直線へ
        if (distance >= AllGameDifinition.passDistance)
        {
            // 解放記録
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeLongJump);
            // The result strings use the same metre and three-digit fraction format as the score
            // texts.
            AllGameDifinition.passString = AllGameDifinition.passDistance.ToString() + "m000";


            float resultDistanceDecimalPart = distance % 1;

            AllGameDifinition.resultString = (int)System.Math.Truncate(currentPoint) + "m" + resultDistanceDecimalPart.ToString("F3").Substring(2, 3);
            AllGameDifinition.pointString = resultPoint.ToString() + " P";



            // The stage result uses the first playList entry with a value of 4. A decathlon also
            // records resultPoint for that entry.
            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f, false);

            if (AllGameDifinition.isDecathlon)
            {
                Debug.Log("judge next : " + AllGameDifinition.isDecathlon);
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }

        }
        else
        {
            // A distance below passDistance ends in GameOver, in both training and normal play.
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
        }
    }

    private void _setTotalGamePoint(float distance)
    {
        // Difficulty 0, 1 and 2 give 300, 500 and 800; any other value gives 0.
        int flatBonus = 0;

        //　ゲームのレベル
        if (AllGameDifinition.difficulty == 0)
        {
            flatBonus = 300;
        }
        else if (AllGameDifinition.difficulty == 1)
        {
            flatBonus = 500;

        }
        else if (AllGameDifinition.difficulty == 2)
        {
            flatBonus = 800;
        }

        // 得点計算
        if (distance < 9)
        {//8だと9超えた時の合格記録が合格していない扱いになる
            // Below 9 m each metre over the pass mark is worth 10, and from 9 m it is worth 20.
            // The int cast drops the fraction toward zero, and a shortfall gives a negative part.
            // Example: pass 7 and distance 8.5 give 15, then 515 at difficulty 1 before stones.
            resultPoint = (int)((distance - AllGameDifinition.passDistance) * 10);
        }
        else
        {//9シリーズのデータ
            resultPoint = (int)((distance - AllGameDifinition.passDistance) * 20);
        }

        resultPoint = resultPoint + flatBonus;

        // Adds the stone hits from all attempts, 300 each.
        resultPoint += luckyItemBonusPoint;

        // A decathlon adds the points to the shared total; otherwise they go to SetExp.
        if (AllGameDifinition.isDecathlon)
        {
            _setDecathlonTotalPoint();
        }
        else
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }

        // Ranking is sent only when the name read back is not null.
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);

        // Both records beaten sends distance and total. Only the jump best sends distance with 0.
        // Only the decathlon best sends 0 with the total.
        if (isBestUpdate && isDecathlonBestUpdate)
        {
            // ベストスコアランキング送信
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

    private void _setDecathlonTotalPoint()
    {
        AllGameDifinition.totalPoint += resultPoint;
        totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";

        int playListCount = AllGameDifinition.playListCount;

        // Only on the last event of the list is the total compared with the stored best for 3, 5
        // or 12 events; other lengths compare against 0. The stored best is not written here.
        if (AllGameDifinition.playListCurrentNum == playListCount)
        {
            int bestScore = 0;

            if (playListCount == 3)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (playListCount == 5)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0); ;
            }
            else if (playListCount == 12)
            {
                bestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);

            }

            if (AllGameDifinition.totalPoint > bestScore)
            {
                isDecathlonBestUpdate = true;
            }
        }

        // Advances the decathlon position after this event, whether or not a comparison ran.
        AllGameDifinition.playListCurrentNum++;
    }

    private void _judgeBestScore()
    {
        Debug.Log("current score : " + currentPoint);
        // Compares the longest of the three attempts with the saved record and saves it at once
        // when it is higher.
        float bestScore = PlayerPrefs.GetFloat(Constants.jumpBestScoreKey, 0);

        if (bestScore < currentPoint)
        {
            isBestUpdate = true;
            PlayerPrefs.SetFloat(Constants.jumpBestScoreKey, currentPoint);
            PlayerPrefs.Save();
        }

    }

    private void changeCircleGuage()
    {
        if (!circleGuage.enabled)
            circleGuage.enabled = true;

        // The gauge ping-pongs at 0.02 per frame: about 50 frames up, one frame at 1 to flip,
        // about 50 down, and one frame at 0. Its speed follows the frame rate, not time. The ==
        // checks rely on Image clamping fillAmount to 0..1, so a step past either end lands
        // exactly on the bound.
        if (!guageDown && circleGuage.fillAmount < 1)
        {
            circleGuage.fillAmount = circleGuage.fillAmount + 0.02f;
        }
        else if (!guageDown && circleGuage.fillAmount == 1)
        {
            guageDown = true;
        }
        else if (guageDown && circleGuage.fillAmount > 0)
        {
            circleGuage.fillAmount = circleGuage.fillAmount - 0.02f;
        }
        else if (guageDown && circleGuage.fillAmount == 0)
        {
            guageDown = false;
        }

    }
}
