/*
 * Runs one pole-vault event: it builds the track, lets the player choose a bar height, handles the
 * run-up taps and the jump, and scores clears and misses. UI buttons and pole triggers call the
 * public methods in this order: height setting (the PushDown/PushUp handlers, then SetHeight),
 * CanStartRunning, a first run tap that moves gameStatus from ready to start, PlayerJump to
 * jumping, then PoleClearAndNextPlay or PoleHit. Both outcomes loop back through RetryGame, and a
 * third miss ends the event in _judgeNextStage, which stores best scores, points and decathlon
 * totals. Shared state lives in static AllGameDifinition fields and in PlayerPrefs keys that are
 * read back on the next Start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PoleVaultGameController : MonoBehaviour
{
    /// <summary>
    /// Handed to AudioPlay in Start, only in the main game.
    /// </summary>
    public AudioClip clip;
    //ゲームの種類
    public bool isMainGame = false;

    public MoveToPlayer moveToPlayer;

    //プレイヤー操作用
    public GameObject playerObj;
    /// <summary>
    /// Both components are fetched from playerObj in Start. player receives the vault actions, and
    /// commonRun receives the running-speed calls.
    /// </summary>
    PoalVaultPlayerController player;
    PlayerRun commonRun;

    //ポール高さ設定
    public Canvas SetHeightCanvas;
    public Text heightText;
    public Text SetHeightCanvasPassText;
    public Text SetHeightCanvasBestText;
    public Button setHeightButton;
    public Text heightTitleText;
    public Text heightSubText;
    public Image heightImage;
    public Button selectButton;

    public Canvas buttonCanvas;

    public Button startButton;
    public Button itemButton;
    public Button runTypeButton;

    public Canvas PauseCanvas;
    public Button PauseButton;

    /// <summary>
    /// Created only in Awake in the main game, so OpenItemCanvas depends on that path having run.
    /// </summary>
    GameObject itemCanvas;

    //フォールカウント
    public Image foulImage1;
    public Image foulImage2;
    public Image foulImage3;

    //アクションキャンバス
    public Canvas ActionCanvas;
    public Text ScoreText;

    /// <summary>
    /// Best height in metres, loaded from PlayerPrefs in _setBestScore. PoleClearAndNextPlay raises
    /// it for display only, while _judgeBestScore writes the stored value.
    /// </summary>
    private float bestScore;
    public Text bestScoreText;

    public Text passScoreText;
    public Text totalPointTitleText;
    public Text totalPointText;

    public Text bestTotalPointTitleText;
    public Text bestTotalPointText;

    public Text bestUpdateText;

    /// <summary>
    /// Highest height cleared in this event, in metres. It only grows: a clear at a chosen 450 cm
    /// sets it to 4.5.
    /// </summary>
    private float currentScore;
    private bool isBestUpdate = false;
    private bool isDecathlonBestUpdate = false;

    /// <summary>
    /// Misses since the last clear. A clear resets it to 0, and reaching 3 ends the event.
    /// </summary>
    private int poleVaultFoutCount;
    private int clickCount;

    GameObject poleJump;
    private float poleHeight;

    private float currentPoleHeight;

    private GameStatus gameStatus;

    /// <summary>
    /// In this class only ready, start, jumping and fault are assigned. CanStartRunning or
    /// RestartJump sets ready, the first run tap sets start, PlayerJump sets jumping, and PoleHit
    /// sets fault.
    /// </summary>
    enum GameStatus
    {
        none,
        ready,
        start,
        jumping,
        fault,
        clear,
        end,
    }

    enum TapPoint
    {
        none,
        right,
        left,
    }

    /// <summary>
    /// The last side tapped, so RightTap and LeftTap react only when the sides alternate.
    /// </summary>
    TapPoint tapPoint;
    int tapcount = 0;

    public Text ResultText;

    int resultPoint;

    public GameObject DescriptionCanvasObj;

    public GameObject DescriptionObject;

    private void Awake()
    {
        if (isMainGame)
        {
            GameObject itemCanvasObj = ResourceCache.Load("Common/ItemCanvas");
            itemCanvas = Instantiate(itemCanvasObj, Vector2.zero, Quaternion.identity);
            itemCanvas.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        player = playerObj.GetComponent<PoalVaultPlayerController>();
        commonRun = playerObj.GetComponent<PlayerRun>();
        commonRun.SetRunningStatus(false);
        commonRun.ResetRunning(true);
        GameObject CameraObj = GameObject.Find("Main Camera");
        // The description flag is raised first; EndDescription and ClosePauseCanvas lower it
        // again.
        AllGameDifinition.isPoleVaultDescription = true;

        if (isMainGame)
        {
            SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
            ActionCanvas.gameObject.SetActive(false);
            CameraObj.transform.position = new Vector3(200f, 0f, -10f);
            // On the first launch the skip toggle is hidden and the how-to-play screen is recorded
            // as shown; on later launches the toggle is visible.
            if (PlayerPrefs.GetInt(Constants.howToPlayShownPoleVault, 0) == 0)
            {
                DescriptionSkipToggle.gameObject.SetActive(false);
                PlayerPrefs.SetInt(Constants.howToPlayShownPoleVault, 1);
            }
            else
            {
                DescriptionSkipToggle.gameObject.SetActive(true);
            }
            DescriptionCanvas.gameObject.SetActive(true);
        }
        else
        {
            // Outside the main game Start stops here, so no field, scores or foul marks are set
            // up.
            return;
        }
        // Order matters: _createField sets poleJump and goalPosX, and _setBestScore and
        // _setPassScore read AllGameDifinition.poleVaultPassPoint only after setPoleVaultInfo has
        // run.
        _createField();
        AllGameDifinition.setPoleVaultInfo();
        _setBestScore();
        _setPassScore();
        _setTotalPoint();
        _setDefaultUi();
        _setFoulCount();
        clickCount = 0;
    }

    void _setObject()
    {
    }

    /// <summary>
    /// Does nothing unless the skip toggle is on, then clears the toggle for the next showing. On
    /// the first close (isMainGamePlaying false) it moves the camera to the origin, turns on
    /// following and shows the action and button canvases, with only the height button usable. On
    /// later closes it goes back to the pause canvas. In both cases the run is reset to a stopped
    /// state with the saved run type.
    /// </summary>
    public void EndDescription()
    {
        if (!DescriptionSkipToggle.isOn)
        {
            return;
        }
        DescriptionSkipToggle.isOn = false;
        DescriptionCanvas.gameObject.SetActive(false);
        Debug.Log("end description : " + isMainGamePlaying);
        if (isMainGamePlaying)
        {
            PauseCanvas.gameObject.SetActive(true);
        }
        else
        {
            GameObject CameraObj = GameObject.Find("Main Camera");
            CameraObj.transform.position = new Vector3(0f, 0f, -10f);
            CameraObj.GetComponent<MoveToPlayer>().enabled = true;
            ActionCanvas.gameObject.SetActive(true);
            buttonCanvas.gameObject.SetActive(true);
            setHeightButton.interactable = true;
            startButton.interactable = false;
            isMainGamePlaying = true;
        }
        AllGameDifinition.isPoleVaultDescription = false;
        commonRun.setRunType();
        commonRun.SetRunningStatus(false);
        commonRun.ResetRunning(true);
    }

    public void OpenPauseCanvas()
    {
        PauseCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reapplies the saved run type (default 1), then points the camera follow back at playerObj,
    /// which undoes the target switch made in RestartDescription.
    /// </summary>
    public void ClosePauseCanvas()
    {
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
        PauseCanvas.gameObject.SetActive(false);
        AllGameDifinition.isPoleVaultDescription = false;
        moveToPlayer.player = playerObj;
        moveToPlayer.enabled = true;
        ActionCanvas.gameObject.SetActive(true);
    }

    public void OpenDescription()
    {
        AllGameDifinition.isPoleVaultDescription = true;
        DescriptionCanvas.gameObject.SetActive(true);
        DescriptionCanvas.transform.Find("HowToGameObject").GetComponent<PoleVaultHowToPlay>().SetStartPosition();
        ActionCanvas.gameObject.SetActive(false);
    }

    public void SendClosePauseCanvas()
    {
        commonRun.SelectRunToggle(PlayerPrefs.GetInt(Constants.runSettingType, 1));
    }

    /// <summary>
    /// Shows the tutorial again. The camera follows the playerDesc object and is moved to x = 200,
    /// the same x that Start uses while the main game description is open.
    /// </summary>
    public void RestartDescription()
    {
        AllGameDifinition.isPoleVaultDescription = true;
        ActionCanvas.gameObject.SetActive(false);
        PauseCanvas.gameObject.SetActive(false);
        DescriptionCanvas.gameObject.SetActive(true);
        DescriptionObject.transform.Find("playerDesc").gameObject.SetActive(true);
        moveToPlayer.player = DescriptionObject.transform.Find("playerDesc").gameObject;
        moveToPlayer.gameObject.transform.position = new Vector3(200f, moveToPlayer.gameObject.transform.position.y, -10f);
    }

    /// <summary>
    /// Turns camera following on only if it is not already active.
    /// </summary>
    void _setStartOption()
    {
        GameObject CameraObj = GameObject.Find("Main Camera");
        if (!CameraObj.GetComponent<MoveToPlayer>().isActiveAndEnabled)
        {
            CameraObj.GetComponent<MoveToPlayer>().enabled = true;
        }
    }

    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;
    /// <summary>
    /// False until the first EndDescription. It decides whether closing the description sets up
    /// play or returns to pause.
    /// </summary>
    private bool isMainGamePlaying;
    /// <summary>
    /// Set to 2 by a clear and 3 by a miss; RetryGame picks which buttons to enable from it.
    /// </summary>
    private int poleVaultGameType;

    Coroutine moveCameraCrt;

    // Update is called once per frame
    void Update()
    {

        // Keyboard shortcuts off mobile. Holding P calls RunButtonClick every frame while held;
        // Space calls PlayerJump once per press.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetKey("p"))
            {
                RunButtonClick();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                PlayerJump();
            }
        }

    }

    //ゲームスタートボタンを押下
    public void StartGame()
    {
        _OpenSetHeightCanvas();
    }

    /// <summary>
    /// Fills the description text with the pass and best heights, places the camera at the goal
    /// pole and starts the pan back. A best of 4.25 shows as "BEST : 4m250", and the pass line
    /// always ends in m000.
    /// </summary>
    private void _moveCamera()
    {
        GameObject CameraObj = GameObject.Find("Main Camera");
        float bestPoint = PlayerPrefs.GetFloat(Constants.poleVaultBestScoreKey, 0);
        float decimalPart = bestPoint % 1;
        DescriptionText.text = "PASS : " + AllGameDifinition.poleVaultPassPoint.ToString() + "m000" + "\nBEST : " + (int)System.Math.Truncate(bestPoint) + "m" + decimalPart.ToString("F3").Substring(2, 3);
        DescriptionCanvas.gameObject.SetActive(true);
        Debug.Log("goal posx : " + goalPosX);
        CameraObj.transform.position = new Vector3(goalPosX, 0f, -10f);
        moveCameraCrt = StartCoroutine(moveCameraToStart());
    }

    /// <summary>
    /// After 2 s the camera tweens from the goal to the origin over 5 s. When it arrives, the
    /// description elements shrink to 1 % over 1 s, and the canvas hides when the image tween ends.
    /// Following and the start buttons are switched on only if following was still off.
    /// </summary>
    IEnumerator moveCameraToStart()
    {
        GameObject CameraObj = GameObject.Find("Main Camera");
        yield return new WaitForSeconds(2.0f);
        CameraObj.transform.DOMove(new Vector3(0f, 0f, -10f), 5f).OnComplete(() =>
        {
            Debug.Log("on complete");
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete(() =>
            {
                DescriptionCanvas.gameObject.SetActive(false);
                Debug.Log("on complete 2");
            });
            if (!CameraObj.GetComponent<MoveToPlayer>().isActiveAndEnabled)
            {
                CameraObj.GetComponent<MoveToPlayer>().enabled = true;
                buttonCanvas.gameObject.SetActive(true);
                startButton.interactable = false;
                setHeightButton.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Stops the pan coroutine and jumps straight to its end state: camera at the origin, following
    /// on, height button usable, and start locked until a height is set.
    /// </summary>
    public void SkipDescription()
    {
        StopCoroutine(moveCameraCrt);
        DescriptionCanvas.gameObject.SetActive(false);
        GameObject CameraObj = GameObject.Find("Main Camera");
        CameraObj.transform.position = new Vector3(0f, 0f, -10f);
        CameraObj.GetComponent<MoveToPlayer>().enabled = true;
        buttonCanvas.gameObject.SetActive(true);
        setHeightButton.interactable = true;
        startButton.interactable = false;
    }


    /// <summary>
    /// x of the jump pole, 60 after _createField; _moveCamera starts the camera there.
    /// </summary>
    float goalPosX;

    //フィールド作成
    private void _createField()
    {
        //10Ｍずつ描画する予定
        GameObject fieldObj = ResourceCache.Load("PoleVault/PoleField");

        //スタートとゴールのポール
        GameObject jumpObj = ResourceCache.Load("PoleVault/JumpPoal");

        //ゴールのマット      
        GameObject decoObj = ResourceCache.Load("PoleVault/PoleMat");

        //背景の行き止まりの建物
        GameObject blockObj = ResourceCache.Load("PoleVault/PoleDownObject");

        //最初の位置
        Vector3 posWidth = new Vector3(0f, 0f, 0f);
        //ポール
        Vector3 posWidthPole = new Vector3(0f, 2.5f, 0f);
        Vector3 posWidthDecoration = new Vector3(0f, -1.9f, 0f);

        //何ブロック作るか
        int count = 7;
        //ポールの位置
        int poleCount = 5;
        //建物の位置
        int blockVectorCount = 2;

        // Lays eight 10-unit blocks from x = 10 to x = 80. At i = 5 (x = 60) the jump pole is
        // placed and goalPosX becomes 60, with the mat 12 units further on at (72, -1.9). At i = 2
        // the backdrop building goes at (30, 2.5). A field tile is laid on every pass.
        for (int i = 0; i <= count; i++)
        {
            posWidth.x += 10f;
            posWidthPole.x += 10f;
            posWidthDecoration.x += 10f;

            if (i == poleCount)
            {
                goalPosX = posWidth.x;
                poleJump = Instantiate(jumpObj, posWidth, Quaternion.identity);
                // The extra 12 shifts only the mat, which is the single decoration placed.
                posWidthDecoration.x += 12f;
                Instantiate(decoObj, posWidthDecoration, Quaternion.identity);
            }
            else if (i == blockVectorCount)
            {
                Instantiate(blockObj, posWidthPole, Quaternion.identity);
            }

            Instantiate(fieldObj, posWidth, Quaternion.identity);

        }
    }

    //トータルポイント設定
    void _setTotalPoint()
    {
        // In a decathlon this shows the running total and the stored best for the list length;
        // lengths other than 3, 5 or 12 show 0 P. Outside a decathlon all four total-point labels
        // are hidden.
        if (AllGameDifinition.isDecathlon)
        {
            totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
            int decathlonBestScore = 0;
            if (AllGameDifinition.playListCount == 3)
            {
                decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (AllGameDifinition.playListCount == 5)
            {
                decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (AllGameDifinition.playListCount == 12)
            {
                decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            bestTotalPointText.text = decathlonBestScore.ToString() + " P";
        }
        else
        {
            totalPointTitleText.gameObject.SetActive(false);
            totalPointText.gameObject.SetActive(false);
            bestTotalPointTitleText.gameObject.SetActive(false);
            bestTotalPointText.gameObject.SetActive(false);
        }
    }

    //ベストスコアをセットする
    private void _setBestScore()
    {
        // Shown as whole metres plus three digits from F3 formatting of the fraction: 4.25 % 1 =
        // 0.25 → "0.250" → Substring(2,3) "250" → "4m250".
        bestScore = PlayerPrefs.GetFloat(Constants.poleVaultBestScoreKey, 0f);
        float decimalPart = bestScore % 1;
        bestScoreText.text = (int)System.Math.Truncate(bestScore) + "m" + decimalPart.ToString("F3").Substring(2, 3);
        // Height choices are kept in centimetres: a pass point of 4 gives 400, shown as "4 m 0".
        // currentHeight is the floor the down button stops at, and selectedHeight starts there.
        currentHeight = AllGameDifinition.poleVaultPassPoint * 100;
        selectedHeight = currentHeight;
        int heightMeters = (int)(selectedHeight / 100);
        int heightCentimeters = (int)(selectedHeight - 100 * heightMeters);
        heightText.text = heightMeters + " m " + heightCentimeters;
        Debug.Log(currentHeight);
    }

    //パススコアをセットする
    private void _setPassScore()
    {
        passScoreText.text = AllGameDifinition.poleVaultPassPoint.ToString() + "m000";
    }

    //uiをセットする
    private void _setDefaultUi()
    {
        ScoreText.text = string.Empty;
        bestUpdateText.gameObject.SetActive(false);
    }

    //ファウルカウントの設定
    private void _setFoulCount()
    {
        // Marks are only ever turned red here. A count of 0 or above 3 changes nothing;
        // PoleClearAndNextPlay turns them white again.
        switch (poleVaultFoutCount)
        {
            case 1:
                foulImage1.color = Color.red;
                break;
            case 2:
                foulImage1.color = Color.red;
                foulImage2.color = Color.red;
                break;
            case 3:
                foulImage1.color = Color.red;
                foulImage2.color = Color.red;
                foulImage3.color = Color.red;
                break;
        }

    }

    //ポール高さ設定画面を表示
    public void _OpenSetHeightCanvas()
    {
        // Hides the explanatory title, subtitle and image, then shows the height canvas with the
        // pass and best heights refreshed from bestScore.
        heightTitleText.gameObject.SetActive(false);
        heightSubText.gameObject.SetActive(false);
        heightImage.gameObject.SetActive(false);
        SetHeightCanvas.gameObject.SetActive(true);
        SetHeightCanvasPassText.text = AllGameDifinition.poleVaultPassPoint.ToString() + "m000";

        float decimalPart = bestScore % 1;
        SetHeightCanvasBestText.text = (int)System.Math.Truncate(bestScore) + "m" + decimalPart.ToString("F3").Substring(2, 3);

    }

    //走力テストラン開始ボタン押下
    public void CanStartRunning()
    {
        // Hides the buttons and arms the run; nothing moves until the first run tap.
        buttonCanvas.gameObject.SetActive(false);
        gameStatus = GameStatus.ready;
        commonRun.setRunType();
    }

    //レース開始
    //左右押すだけ
    public void RunButtonClick()
    {
        //左右交互モードの場合
        if (gameStatus == GameStatus.ready)
        {
            // The first tap only starts the run. Pause is locked in the main game, status becomes
            // start, RocketStart gets 2000, and the tap is not counted. Later taps go to
            // RunningClick.
            if (isMainGame)
            {
                PauseButton.interactable = false;
            }
            //スタートに変更
            gameStatus = GameStatus.start;
            commonRun.SetRunningStatus(true);
            player.StartRunning();
            commonRun.RocketStart(2000f);
            return;
        }
        clickCount++;
        commonRun.RunningClick();
    }

    //リズム走モードの場合
    public void TimingButtonClick()
    {
        // Same start sequence as RunButtonClick; later taps go to RunningTimingRun instead.
        if (gameStatus == GameStatus.ready)
        {
            if (isMainGame)
            {
                PauseButton.interactable = false;
            }
            //スタートに変更
            gameStatus = GameStatus.start;
            commonRun.SetRunningStatus(true);
            player.StartRunning();
            commonRun.RocketStart(2000f);
            return;
        }
        commonRun.RunningTimingRun();
    }

    //右下ボタン
    public void RightTap()
    {
        // A tap on the side tapped last is ignored: Right, Right, Left counts the first Right and
        // the Left. The starting tap also calls RunningTimingRun and raises tapcount.
        if (this.tapPoint != TapPoint.right)
        {
            tapPoint = TapPoint.right;
            if (gameStatus == GameStatus.ready)
            {
                if (isMainGame)
                {
                    PauseButton.interactable = false;
                }
                //スタートに変更
                gameStatus = GameStatus.start;
                commonRun.SetRunningStatus(true);
                player.StartRunning();
                commonRun.RocketStart(2000f);
                commonRun.RunningTimingRun();
                tapcount++;
                return;
            }
            _tapCountUp();

        }
    }

    //左下ボタン
    public void LeftTap()
    {

        if (this.tapPoint != TapPoint.left)
        {
            tapPoint = TapPoint.left;
            if (gameStatus == GameStatus.ready)
            {
                if (isMainGame)
                {
                    PauseButton.interactable = false;
                }
                //スタートに変更
                gameStatus = GameStatus.start;
                commonRun.SetRunningStatus(true);
                player.StartRunning();
                commonRun.RocketStart(2000f);
                commonRun.RunningTimingRun();
                tapcount++;
                return;
            }
            _tapCountUp();
        }

    }

    //フリック走カウント用
    private void _tapCountUp()
    {
        clickCount++;
        commonRun.RunningClick();
    }

    //ジャンプ
    public void PlayerJump()
    {
        // Only start becomes jumping, so a jump before the run leaves the status unchanged, yet
        // the call always reaches the player. PoleHit counts a miss only in the jumping state.
        if (gameStatus == GameStatus.start)
        {
            gameStatus = GameStatus.jumping;
        }
        player.PlayerJump();
    }

    //ポールを下げる
    public void PoleDown()
    {
        player.PoleDown();
    }

    //クリアエリア
    public void ReversePole()
    {
        StartCoroutine(ReversePoleCrt());
    }

    /// <summary>
    /// Waits 0.8 s before calling reversePowerUp.
    /// </summary>
    IEnumerator ReversePoleCrt()
    {
        yield return new WaitForSeconds(0.8f);
        player.reversePowerUp();
    }

    //ポールクリア
    public void PoleClear()
    {
        // Outside the main game, clearing the bar does nothing here.
        if (!isMainGame)
        {
            return;
        }
        Debug.Log("Pole clear" + gameStatus);
        player.PoleCrear();
    }


    /// <summary>
    /// A clear resets the foul count and marks and sets type 2, so RetryGame asks for a new height.
    /// It also raises currentScore to the chosen height: 450 cm → 4.5 m, shown as "4m500". The best
    /// text updates on screen only; PlayerPrefs is written in _judgeBestScore. A retry starts in
    /// every mode.
    /// </summary>
    public void PoleClearAndNextPlay()
    {
        if (isMainGame)
        {
            ResultText.text = "Success !!!";
            player.PoleCrear();
            poleVaultGameType = 2;
            poleVaultFoutCount = 0;
            foulImage1.color = Color.white;
            foulImage2.color = Color.white;
            foulImage3.color = Color.white;
            if (currentScore < selectedHeight / 100)
            {
                currentScore = selectedHeight / 100;
            }

            Debug.Log("clear and score : " + currentScore);
            float decimalPart = currentScore % 1;
            ScoreText.text = (int)System.Math.Truncate(currentScore) + "m" + decimalPart.ToString("F3").Substring(2, 3);
            if (bestScore < currentScore)
            {
                bestScore = currentScore;
                float decimalPoint = currentScore % 1;
                bestScoreText.text = (int)System.Math.Truncate(bestScore) + "m" + decimalPoint.ToString("F3").Substring(2, 3);
            }
        }

        StartCoroutine(RetryGame());
    }

    //リトライさせる
    IEnumerator RetryGame()
    {
        // After 3 s this clears the result text, unlocks pause, puts the bar back via
        // _setPoleHeight, rearms the top pillar trigger and returns the player to the start.
        // RestartJump follows 1 s later. After a clear (type 2) only the height button works.
        // After a miss (type 3) the height button is locked so the same height is retried, and the
        // camera follows playerObj again.
        yield return new WaitForSeconds(3f);
        ResultText.text = string.Empty;
        PauseButton.interactable = true;
        _setPoleHeight();
        poleJump.transform.Find("TopPillar").GetComponent<PoleHitTrigger>().ResetTrigger();

        player.SetStartPosition(); //一度場所戻す
        commonRun.setRunType();

        StartCoroutine(RestartJump());
        Debug.Log("retry game : " + poleVaultGameType);
        if (poleVaultGameType == 2)
        {
            buttonCanvas.gameObject.SetActive(true);
            setHeightButton.interactable = true;
            startButton.interactable = false;
        }
        else if (poleVaultGameType == 3)
        {
            moveToPlayer.player = playerObj;
            moveToPlayer.enabled = true;
            _setStartOption();
            buttonCanvas.gameObject.SetActive(true);
            setHeightButton.interactable = false;
            heightTitleText.gameObject.SetActive(false);
            heightSubText.gameObject.SetActive(false);
            heightImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reactivates the player and returns the status to ready with a stopped run, so the next run
    /// tap starts a new attempt.
    /// </summary>
    IEnumerator RestartJump()
    {
        yield return new WaitForSeconds(1f);
        player.gameObject.SetActive(true);
        player.RestartJump();
        gameStatus = GameStatus.ready;
        commonRun.SetRunningStatus(false);
        commonRun.ResetRunning(true);
    }

    //ポールに当たる
    public void PoleHit()
    {
        if (!isMainGame)
        {
            return;
        }
        Debug.Log("pole hit " + gameStatus);
        // Hits outside a jump are ignored. Setting fault below also stops a second hit from the
        // same jump from counting.
        if (gameStatus != GameStatus.jumping)
        {
            return;
        }


        gameStatus = GameStatus.fault;
        ResultText.text = "Miss...";
        //倒れる
        player.PoalMiss();

        poleVaultGameType = 3;
        poleVaultFoutCount++;
        _setFoulCount();
        // The third miss ends the event; fewer misses retry at the same height.
        if (poleVaultFoutCount >= 3)
        {
            _judgeNextStage();
        }
        else
        {
            StartCoroutine(RetryGame());
        }
    }

    //着地
    public void PlayerLanding()
    {
        player.Landing();
    }

    /// <summary>
    /// 0 when no height button is held, 1 while up is held, 2 while down is held. Each press
    /// handler returns early unless it is 0.
    /// </summary>
    int upDownButtonPushType = 0;
    float currentHeight;
    float selectedHeight;
    /// <summary>
    /// Number of 0.1 s ticks since the button went down; auto-repeat starts at tick 11.
    /// </summary>
    int heightMovingCount = 0;
    Coroutine heightMovingCoroutine;

    /// <summary>
    /// A press adds 10 cm at once (400 → 410, shown "4 m 10") and starts the repeat coroutine.
    /// </summary>
    public void PushDownHeightUpButton()
    {
        Debug.Log("PushDownHeightUpButton1");
        if (upDownButtonPushType != 0)
        {
            return;
        }
        Debug.Log("PushDownHeightUpButton2");
        upDownButtonPushType = 1;
        selectedHeight += 10;
        int heightMeters = (int)(selectedHeight / 100);
        int heightCentimeters = (int)(selectedHeight - 100 * (heightMeters));
        heightText.text = heightMeters + " m " + heightCentimeters;
        heightMovingCoroutine = StartCoroutine(HeightMoving(true));
    }

    IEnumerator HeightMoving(bool upFlag)
    {
        while (true)
        {
            // Ends the repeat once the chosen height is back at currentHeight, which stops a held
            // down button at the floor.
            if (currentHeight >= selectedHeight)
            {
                yield break;
            }
            // After about 1.1 s of holding (11 ticks of 0.1 s), each tick moves another 10 cm in
            // the held direction.
            if (upDownButtonPushType != 0 && heightMovingCount >= 11)
            {
                if (upFlag)
                {
                    selectedHeight += 10;
                }
                else
                {
                    selectedHeight -= 10;
                }
                int heightMeters = (int)(selectedHeight / 100);
                int heightCentimeters = (int)(selectedHeight - 100 * (heightMeters));
                heightText.text = heightMeters + " m " + heightCentimeters;
            }
            heightMovingCount++;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// On release this clears the held state and tick count, then stops the repeat so no further
    /// steps are applied.
    /// </summary>
    public void PushUpHeightUpButton()
    {
        upDownButtonPushType = 0;
        heightMovingCount = 0;
        if (heightMovingCoroutine != null)
        {
            StopCoroutine(heightMovingCoroutine);
        }
    }

    public void PushDownHeightDownButton()
    {
        // Down is refused at the floor, so a press cannot take the chosen height below
        // currentHeight.
        if (currentHeight >= selectedHeight)
        {
            return;
        }
        if (upDownButtonPushType != 0)
        {
            return;
        }
        upDownButtonPushType = 2;
        selectedHeight -= 10;
        int heightMeters = (int)(selectedHeight / 100);
        int heightCentimeters = (int)(selectedHeight - 100 * (heightMeters));
        heightText.text = heightMeters + " m " + heightCentimeters;
        heightMovingCoroutine = StartCoroutine(HeightMoving(false));
    }

    public void PushUpHeightDownButton()
    {
        upDownButtonPushType = 0;
        heightMovingCount = 0;
        if (heightMovingCoroutine != null)
        {
            StopCoroutine(heightMovingCoroutine);
        }
    }

    public void SetHeight()
    {
        SetHeightCanvas.gameObject.SetActive(false);
        buttonCanvas.gameObject.SetActive(true);
        startButton.interactable = true;
        setHeightButton.interactable = true;
        // Centimetres become scene units by dividing by 65: 410 cm gives about 6.31, which
        // _setPoleHeight adds to the bar and clear-zone heights.
        poleHeight =  (selectedHeight / 65);
        Debug.Log("set height : " + poleHeight);
        _setPoleHeight();
    }

    public void OpenItemCanvas()
    {
        itemCanvas.SetActive(true);
    }

    //Playerにポール跳びをスタート
    public void StartPoleVault()
    {
        // Forwards to player.StartAction.
        player.StartAction();
    }

    //ポール高さ設定
    private void _setPoleHeight()
    {
        // Gravity, velocity and spin are zeroed first so a bar knocked loose by a miss stops
        // moving. The bar is then turned to -65 degrees and placed at y = 1 + poleHeight. The
        // clear collider offset follows at y = 16 + poleHeight, e.g. 22.31 for 410 cm.
        poleJump.transform.Find("TopPillar").GetComponent<Rigidbody2D>().gravityScale = 0f;
        poleJump.transform.Find("TopPillar").GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        poleJump.transform.Find("TopPillar").GetComponent<Rigidbody2D>().angularVelocity = 0;
        poleJump.transform.Find("TopPillar").gameObject.transform.rotation = Quaternion.Euler(0, 0, -65);
        poleJump.transform.Find("TopPillar").gameObject.transform.localPosition = new Vector2(0, 1 + poleHeight);
        poleJump.transform.Find("ClearObj").GetComponent<BoxCollider2D>().offset = new Vector2(1, 16 + poleHeight);
    }

    //次の試合に進むかどうか
    private void _judgeNextStage()
    {
        // In training no best score or points are stored, and resultPoint keeps its earlier value.
        // _judgeBestScore runs before _setTotalGamePoint because the ranking choice there reads
        // isBestUpdate.
        if (!AllGameDifinition.trainingFlag)
        {
            _judgeBestScore(currentScore);
            _setTotalGamePoint(currentScore);
        }

        // Passing means the best clear reaches the pass point. StageComplete and GameOver both
        // receive the current event from playList[0] and 4f.
        if (currentScore >= AllGameDifinition.poleVaultPassPoint)
        {            
            //クリア
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypePoleVault);
            AllGameDifinition.passString = AllGameDifinition.poleVaultPassPoint.ToString() + "m000";
            float decimalPart = currentScore % 1;
            AllGameDifinition.resultString = (int)System.Math.Truncate(currentScore) + "m" + decimalPart.ToString("F3").Substring(2, 3);
            AllGameDifinition.pointString = resultPoint.ToString() + " P";
            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f, false);
            if (AllGameDifinition.isDecathlon)
            {
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }
        }
        else
        { //ゲームオーバー
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
        }
    }

    //トータルポイント設定
    private void _setTotalGamePoint(float currentScore)
    {
        // Points are a base set by difficulty (400/600/1000 alone, 300/500/800 in a decathlon, 0
        // for other values) plus the height above the pass point, times 2.5 below 7 m or times 5
        // from 7 m, truncated. With pass 4, a score of 5.5 and difficulty 1 alone: 1.5 × 2.5 =
        // 3.75 → 3, plus 600 = 603. A score of 7.2 gives 16 + 600 = 616.
        int baseScore = 0;
        if (!AllGameDifinition.isDecathlon)
        {
            if (AllGameDifinition.difficulty == 0)
            {
                baseScore = 400;
            }
            else if (AllGameDifinition.difficulty == 1)
            {
                baseScore = 600;
            }
            else if (AllGameDifinition.difficulty == 2)
            {
                baseScore = 1000;
            }
        }
        else
        {
            if (AllGameDifinition.difficulty == 0)
            {
                baseScore = 300;
            }
            else if (AllGameDifinition.difficulty == 1)
            {
                baseScore = 500;
            }
            else if (AllGameDifinition.difficulty == 2)
            {
                baseScore = 800;
            }
        }
        Debug.Log("total point : " + currentScore + " : " + AllGameDifinition.poleVaultPassPoint);
        if (currentScore < 7)
        {
            resultPoint = (int)((currentScore - AllGameDifinition.poleVaultPassPoint) * 2.5f);
        }
        else
        {
            resultPoint = (int)((currentScore - AllGameDifinition.poleVaultPassPoint) * 5f);
        }
        resultPoint += baseScore;
        Debug.Log("result point : " + resultPoint);
        // Decathlon points go to the running total, which also settles isDecathlonBestUpdate
        // before the ranking branch; otherwise the points go to experience.
        if (AllGameDifinition.isDecathlon)
        {
            _setDecathlonTotalPoint();
        }
        else
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        // Ranking data is sent only when a user name is stored. Both scores are sent when both
        // bests improved, the height alone with 0 total, or the total alone with 0 height.
        if (isBestUpdate && isDecathlonBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, currentScore, AllGameDifinition.totalPoint);
            }
        }
        else if (isBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send single");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, currentScore, 0);
            }
        }
        else if (isDecathlonBestUpdate && userName != null)
        {
            SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
        }
    }

    //デカスロンのトータルポイント
    private void _setDecathlonTotalPoint()
    {
        AllGameDifinition.totalPoint += resultPoint;
        totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
        int playListCount = AllGameDifinition.playListCount;
        Debug.Log("_setDecathlonTotalPoint "+ AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + playListCount);
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
        // Only after the last event of the list is the total compared with the stored best for 3,
        // 5 or 12 events. A higher total is saved and flags isDecathlonBestUpdate.
        if (AllGameDifinition.playListCurrentNum == playListCount)
        {
            int decathlonBestScore = 0;
            if (playListCount == 3)
            {
                decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (playListCount == 5)
            {
                decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (playListCount == 12)
            {
                decathlonBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }

            if (AllGameDifinition.totalPoint > decathlonBestScore)
            {
                isDecathlonBestUpdate = true;
                if (playListCount == 3)
                {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (playListCount == 5)
                {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (playListCount == 12)
                {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }
            }
        }
        // The event index advances after every event, including the last.
        AllGameDifinition.playListCurrentNum++;
    }

    //ベストスコアの判定
    private void _judgeBestScore(float currentScore)
    {
        Debug.Log("current score : " + currentScore);
        float storedBestScore = PlayerPrefs.GetFloat(Constants.poleVaultBestScoreKey, 0.0f);
        // A higher height is saved, shows the best-update text and flags isBestUpdate for the
        // ranking send.
        if (storedBestScore < currentScore)
        {
            isBestUpdate = true;
            bestUpdateText.gameObject.SetActive(true);
            PlayerPrefs.SetFloat(Constants.poleVaultBestScoreKey, currentScore);
        }
    }
}
