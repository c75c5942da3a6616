/*
 * Runs one trampoline round and also acts as the trampoline's trigger. Start places the camera and
 * chooses the description or play canvases; SkipDescription and _setCanvas switch the layout, and
 * StartGame grants seven scored actions. FinishAction scores each landing the player reports.
 * Three faults or running out of actions calls _finishGame, which waits three seconds and then
 * saves the best score, works out result points, sends ranking data and tells StageController
 * whether the pass point was beaten. Scoring and progression return early when isMainGame is
 * false, so a how-to-play instance only reacts to contacts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
/// <summary>
/// トランポリン
/// </summary>
public class TrampolineGameController : MonoBehaviour
{
    //AudioClip
    public AudioClip clip;

    // Prefabs.
    public GameObject TrampolineObj;
    public GameObject PlayerObj;
    /// <summary>
    /// The Desc pair is what the dummy camera follows during the description; TrampolineObj and
    /// PlayerObj are followed during play.
    /// </summary>
    public GameObject TrampolineDescObj;
    public GameObject PlayerDescObj;
    public TrampolinePlayer player;
    public Canvas GuiCanvas;
    public Canvas GuiMiniCanvas;
    public Button PauseButton;
    public Canvas PauseCanvas;
    public Text ResultText;
    public Text RotationText;
    public Text challengeCountTimeText;

    // ビギナーズルールのアイテムを表示させるときに使う
    GameObject itemCanvas;
    public Text passPointText;
    public Text bestPointText;
    public Text ChallengeCountText;
    public Text SuccessCountText;
    public Text FaultCountText;
    public Text RemainTimeText;
    /// <summary>
    /// Remaining scored actions. StartGame sets it to 7, each landing with at least one rotation
    /// lowers it, and dropping below 1 ends the game.
    /// </summary>
    int playCount;
    /// <summary>
    /// The life images are hidden in the order 3, 2, 1 as faults accumulate; hiding the last one
    /// ends the game.
    /// </summary>
    public Image LifeImage1;
    public Image LifeImage2;
    public Image LifeImage3;
    /// <summary>
    /// Set once by _finishGame. It stops the action count from finishing the game a second time,
    /// and it makes the next trampoline contact finish the player.
    /// </summary>
    private bool isFinish;
    private bool isStart = false;

    //チャレンジ最大数
    private int challengeCount;
    //チャレンジした種類（ジャンプ）
    private int challengeType;
    public Text CurrentTotalPoint;
    bool isBestUpdate = false;
    bool isDecathlonBestUpdate = false;
    int bestPoint;

    //総合点
    private int currentPoint;

    /// <summary>
    /// Counts Fault grades. The switch in FinishAction reacts only to the values 1 to 3.
    /// </summary>
    private int faultCount;
    //0:通常、1:連続実施
    private int preActionType;
    private int currentActionType;
    private bool isSuccess;
    /// <summary>
    /// Set only by _setTotalPoint. In training mode it keeps its default of 0 when shown through
    /// pointString.
    /// </summary>
    private int resultPoint;
    //十種競技ポイント
    //総ポイント
    public Text decathlonTotalPointTitleText;
    public Text decathlonTotalPointText;
    public Text decathlonTotalBestPointTitleText;
    public Text decathlonTotalBestPointText;

    //trigger用
    public Sprite normalImage;
    public Sprite jumpImage;
    /// <summary>
    /// This object's SpriteRenderer. It flips to jumpImage on contact and back to normalImage after
    /// 0.2 s.
    /// </summary>
    SpriteRenderer renderer;

    private Coroutine moveCameraCrt = null;

    public Canvas DescriptionCanvas;
    //説明文灰色背景
    public Image DescriptionCompImage;
    //説明文
    public Text DescriptionText;
    //白い半透明枠
    public Image DescriptionWakuImage;
    //HowToPlay
    public Text DescriptionHowToPlayText;
    //HowToPlayの背景
    public Image DescriptionImage;
    //おしえたげないToggle
    public Toggle DescriptionSkipToggle;
    public bool isMainGame;
    public TrampolineHowToPlay howToPlay;
    /// <summary>
    /// Blocks repeated contact handling for 0.5 s after a contact is accepted, so one bounce stops
    /// the player only once.
    /// </summary>
    private bool canJump;
    /// <summary>
    /// Set by the first SkipDescription. _setCanvas reads it to choose the pause layout instead of
    /// the start-screen layout.
    /// </summary>
    private bool isMainGamePlaying;

    private Camera mainCamera;
    private DummyCamera dummyCamera;

    /// <summary>
    /// TOPからビギナーズルールのアイテム表示させる為にロードしておく
    /// </summary>
    void Awake()
    {
        // The item canvas is created hidden at load, so OpenItemCanvas only has to activate it.
        GameObject setItem = ResourceCache.Load("Common/ItemCanvasTate");
        itemCanvas = Instantiate(setItem, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }
    void Start()
    {
        if (isMainGame)
        {
            //オーディオ再生
            SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(this.clip);
            AllGameDifinition.setTrampolineInfo();
        }

        this.renderer = GetComponent<SpriteRenderer>();
        var mainCameraObj = GameObject.Find("Main Camera");
        mainCamera = mainCameraObj.GetComponent<Camera>();
        dummyCamera = mainCameraObj.GetComponent<DummyCamera>();

        //試合ゲームではダミーカメラを上書きしたくないので
        //ここで試合本番時の設定をしておく
        mainCamera.transform.position = new Vector3(50f, 0f, -10f);
        if (isMainGame)
        {
            _setCanvas();
        }

        this.challengeCount = 1;
        this.currentPoint = 0;
        this.faultCount = 0;
        this.canJump = false;
        _setDefaultUi();
        // Marks the description phase as active. SkipDescription clears it, and _setCanvas checks
        // it first when picking a layout.
        AllGameDifinition.isTrampolineDescription = true;
        if (isMainGame)
        {
            _getPassTime();
            _getBestScore();
            _getTotalScore();

            // On the very first run the skip toggle is hidden and the shown flag is stored; later
            // runs let the player skip.
            if (PlayerPrefs.GetInt(Constants.howToPlayShownTrampoline, 0) == 0)
            {
                DescriptionSkipToggle.gameObject.SetActive(false);
                PlayerPrefs.SetInt(Constants.howToPlayShownTrampoline, 1);
            }
            else
            {
                DescriptionSkipToggle.gameObject.SetActive(true);
            }
            DescriptionCanvas.gameObject.SetActive(true);
        }
    }



    // Update is called once per frame
    void Update()
    {
    }

    public void OpenItemCanvas()
    {
        itemCanvas.SetActive(true);
    }

    /// <summary>
    /// 説明タイム後のカメラ移動処理
    /// </summary>
    private void _moveCamera() {
        const string passWord = "PASS : ";
        const string bestWord = "BEST : ";
        bestPoint = PlayerPrefs.GetInt(Constants.trampolineBestScoreKey, 0);

        DescriptionText.text = passWord + AllGameDifinition.trampolinePassPoint.ToString() +  "\n" + bestWord + bestPoint.ToString();
        DescriptionCanvas.gameObject.SetActive(true);
        moveCameraCrt = StartCoroutine(moveCameraToStart());
    }

    /// <summary>
    /// 初見ゲーマー説明文消える
    /// </summary>
    /// <returns></returns>
    IEnumerator moveCameraToStart()
    {
        // After 5 s, all six description elements shrink to 0.01 scale over 1 s. They share one
        // duration, so the last tween's OnComplete hides the canvas once all have finished.
        yield return new WaitForSeconds(5);
        DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1);
        DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1);
        DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1);
        DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1);
        DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1);
        DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1).OnComplete(()=> {
            DescriptionCanvas.gameObject.SetActive(false);
            Debug.Log("on complete 2");
        });
    }

    /// <summary>
    /// 説明時スキップ用
    /// </summary>
    public void SkipDescription()
    {
        // Setting isOn to false below notifies the toggle's listeners again. If this method is one
        // of them, that second call returns here.
        if (!DescriptionSkipToggle.isOn)
        {
            return;
        }
        DescriptionSkipToggle.isOn = false;
        DescriptionCanvas.gameObject.SetActive(false);
        // Looks up the child named "GameObject" under the description canvas to end its
        // how-to-play display.
        DescriptionCanvas.transform.Find("GameObject").GetComponent<TrampolineHowToPlay>().EndDescription();
        // The flag is cleared before _setCanvas so that it picks a play layout. On the first skip
        // isMainGamePlaying is still false, which gives the start screen with GuiCanvas.
        AllGameDifinition.isTrampolineDescription = false;
        _setCanvas();
        if (!this.isMainGamePlaying)
        {
            this.isMainGamePlaying = true;
        }
    }

    /// <summary>
    /// 一時停止画面遷移
    /// </summary>
    public void OpenDescription()
    {
        // Pauses the player and swaps the small in-game GUI for the pause canvas. ClosePauseCanvas
        // reverses each step.
        isStart = false;
        player.SetPauseFlag(true);
        GuiMiniCanvas.gameObject.SetActive(false);
        PauseCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// 一時停止から説明カメラに切り替え
    /// </summary>
    public void OpenHelpCanvas()
    {
        // Points the dummy camera at the description pair and frames it at x = 50 with
        // orthographic size 8.
        this.dummyCamera.SetObject(TrampolineDescObj.transform, PlayerDescObj.transform);
        mainCamera.transform.position = new Vector3(50f, 0f, -10f);
        mainCamera.orthographicSize = 8;

        PauseCanvas.gameObject.SetActive(false);
        DescriptionCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// 演技カメラに上書き。
    /// </summary>
    public void ClosePauseCanvas()
    {
        player.SetPauseFlag(false);
        GuiMiniCanvas.gameObject.SetActive(true);
        PauseCanvas.gameObject.SetActive(false);
        isStart = true;
    }
    /// <summary>
    /// 編集後処理
    /// </summary>
    /// <param name="actionType"></param>
    public void PlayerAction(int actionType)
    {
        //変数取得
        Debug.Log("action type : " + actionType);
    }

    /// <summary>
    /// ゲームスタート
    /// </summary>
    public void StartGame()
    {
        if (!isMainGame)
        {
            return;
        }
        // Only the main game starts a round. It resets the player's status and grants seven
        // actions before switching the GUI.
        player.SetTrampolinePlayerStatus();
        playCount = 7;
        isStart = true;
        GuiCanvas.gameObject.SetActive(false);
        GuiMiniCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// 状態を一時的に保存。
    /// </summary>
    /// <param name="type"></param>
    public void SetActionType(int type)
    {
        // Stored for FinishAction to compare with the previous landing's type.
        currentActionType = type;
    }

    /// <summary>
    /// アクション一回処理終了後(Fall or Jump)
    /// </summary>
    /// <param name="resultList"></param>
    public void FinishAction(int[] resultList, bool isSpecial = false)
    {
        if (!isMainGame)
        {
            return;
        }
        // resultList[0] holds the grade: 1 Perfect, 2 Great, 3 Good, 4 Fault. resultList[1] holds
        // the rotation count. A landing with no rotation scores nothing and costs no action.
        isSuccess = true;
        int actionPoint = 0;
        if (resultList[1] > 0)
        {
            if (resultList[0] == 1)
            {
                ResultText.text = "Perfect !!!";
                RotationText.text = resultList[1] + " rotation";
                //連続ジャンプかどうか
                if (preActionType != currentActionType)
                {
                    // Example: Perfect with 3 rotations after a different type gives 800 + 600 =
                    // 1400. The same type gives 600 + 600 = 1200. Each grade step lowers both
                    // bases by 200.
                    actionPoint = 800 + ((resultList[1]) * 200);
                }
                else
                {
                    actionPoint = 600 + ((resultList[1]) * 200);
                }
                preActionType = currentActionType;
            }
            else if (resultList[0] == 2)
            {
                ResultText.text = "Great !!!";
                RotationText.text = resultList[1] + " rotation";
                //連続ジャンプかどうか
                if (preActionType != currentActionType)
                {
                    actionPoint = 600 + ((resultList[1]) * 200);
                }
                else
                {
                    actionPoint = 400 + ((resultList[1]) * 200);
                }
                preActionType = currentActionType;
            }
            else if (resultList[0] == 3)
            {
                ResultText.text = "Good";
                RotationText.text = resultList[1] + " rotation";
                //連続ジャンプかどうか
                if (preActionType != currentActionType)
                {
                    actionPoint = 400 + ((resultList[1]) * 200);
                }
                else
                {
                    actionPoint = 200 + ((resultList[1]) * 200);
                }
                preActionType = currentActionType;
            }
            else if (resultList[0] == 4)
            {
                ResultText.text = "Fault";
                // A Fault earns no points and leaves preActionType unchanged, so the landing after
                // it is compared with the last graded one.
                faultCount++;
                switch (faultCount)
                {
                    case 1:
                        LifeImage3.gameObject.SetActive(false);
                        break;
                    case 2:
                        LifeImage2.gameObject.SetActive(false);
                        break;
                    case 3:
                        LifeImage1.gameObject.SetActive(false);
                        _finishGame();
                        break;
                    default:
                        break;
                }
            }
            playCount--;
            RemainTimeText.text = playCount.ToString();
            // isFinish keeps a third fault on the last action from running _finishGame twice.
            if (playCount < 1 && !isFinish)
            {
                isStart = false;
                _finishGame();
            }
        }
        if (isSpecial) {
            // A special landing doubles the points, for example 1400 becomes 2800. A zero score
            // stays zero.
            actionPoint = actionPoint * 2;
        }
        // Counts the total up over 1 s through Number, so currentPoint reaches its new value only
        // when the tween ends. The 3 s wait in GameEnd lets it settle before the score is saved.
        DOTween.To(() => this.Number, x => this.Number = x, this.currentPoint + actionPoint, 1);
        StartCoroutine(RemoveResultText());
    }

    /// <summary>
    /// テキスト
    /// </summary>
    public int Number
    {
        // The tween writes through this setter, which keeps currentPoint and the on-screen total
        // in step on every frame.
        get { return currentPoint; }
        set
        {
            currentPoint = value;
            CurrentTotalPoint.text = currentPoint.ToString();
        }
    }

    /// <summary>
    /// テキストを消す。
    /// </summary>
    /// <returns></returns>
    IEnumerator RemoveResultText()
    {
        // Each landing starts its own timer, so an earlier timer can clear a newer result before
        // its full 2 s.
        yield return new WaitForSeconds(2);
        ResultText.text = string.Empty;
        RotationText.text = string.Empty;
    }

    /// <summary>
    /// 演技ごとにCanvas設定
    /// </summary>
    private void _setCanvas()
    {
        // Three layouts: the description with the camera at x = 50, the pause layout after the
        // first skip, or the start screen right after the description ends.
        if (AllGameDifinition.isTrampolineDescription)
        {
            this.dummyCamera.SetObject(TrampolineDescObj.transform, PlayerDescObj.transform);
            mainCamera.transform.position = new Vector3(50f, 0f, -10f);
            GuiCanvas.gameObject.SetActive(false);
            DescriptionCanvas.gameObject.SetActive(true);
        }
        else if (this.isMainGamePlaying)
        {
            this.dummyCamera.SetObject(TrampolineObj.transform, PlayerObj.transform);
            mainCamera.transform.position = new Vector3(0f, 0f, -10f);
            GuiCanvas.gameObject.SetActive(false);
            DescriptionCanvas.gameObject.SetActive(false);
            PauseCanvas.gameObject.SetActive(true);
        }
        else
        {
            //説明終了直後に実行されるので
            this.dummyCamera.SetObject(TrampolineObj.transform, PlayerObj.transform);
            mainCamera.transform.position = new Vector3(0f, 0f, -10f);
            GuiCanvas.gameObject.SetActive(true);
            DescriptionCanvas.gameObject.SetActive(false);
            PauseCanvas.gameObject.SetActive(false);
        }
        // The small in-game GUI stays hidden in every layout until StartGame or ClosePauseCanvas
        // shows it.
        GuiMiniCanvas.gameObject.SetActive(false);

        //リザルトを空に
        ResultText.text = string.Empty;
    }

    /// <summary>
    /// ゲーム開始前の情報を表示
    /// </summary>
    private void _setDefaultUi()
    {
        this.ChallengeCountText.text = "0 / 10";
        this.SuccessCountText.text = "0";
        this.FaultCountText.text = "0";
    }

    /// <summary>
    /// 通過タイム取得
    /// </summary>
    private void _getPassTime()
    {
        //合格点表示
        passPointText.text = AllGameDifinition.trampolinePassPoint.ToString();
    }

    /// <summary>
    /// ベストタイム取得
    /// </summary>
    private void _getBestScore()
    {
        bestPoint = PlayerPrefs.GetInt(Constants.trampolineBestScoreKey, 0);
        bestPointText.text = bestPoint.ToString();
    }

    /// <summary>
    /// 十種競技ポイントの演技終了
    /// </summary>
    private void _getTotalScore()
    {
        if (AllGameDifinition.isDecathlon)
        {
            // The stored decathlon best is chosen by playlist length; lengths other than 3, 5 or
            // 12 show 0.
            decathlonTotalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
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
            decathlonTotalBestPointText.text = bestScore.ToString() + " P";
        }
        else
        {
            decathlonTotalPointTitleText.gameObject.SetActive(false);
            decathlonTotalPointText.gameObject.SetActive(false);
            decathlonTotalBestPointTitleText.gameObject.SetActive(false);
            decathlonTotalBestPointText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// プレイヤー接触時判定
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects tagged Player are handled.
        if (other.tag != "Player")
        {
            return;
        }

        // In the how-to-play scene, each contact makes the demo jump again, but only while its
        // object is active.
        if (!isMainGame)
        {
            GameObject howToPlayObj = GameObject.FindGameObjectWithTag("HowToPlay");
            if (howToPlayObj != null && howToPlayObj.activeSelf)
            {
                howToPlay = howToPlayObj.GetComponent<TrampolineHowToPlay>();
                this.howToPlay.Rejump();
            }
        }
        // The sprite flashes on every contact, including those inside the 0.5 s lockout.
        renderer.sprite = this.jumpImage;
        StartCoroutine(JumpImageFinish());
        if ( canJump ) {
            return;
        }
        canJump = true;
        StartCoroutine(JumpFinish());

        other.GetComponent<TrampolinePlayer>().StopPlayer();
        if (isFinish)
        {
            other.GetComponent<TrampolinePlayer>().FinishGame();
            // After the game ends, the collider stops being a trigger, so the player rests on the
            // trampoline instead of bouncing.
            GetComponent<BoxCollider2D>().isTrigger = false;
            return;
        }
    }

    private IEnumerator JumpImageFinish()
    {
        yield return new WaitForSeconds(0.2f);
        renderer.sprite = this.normalImage;
    }
    private IEnumerator JumpFinish()
    {
        yield return new WaitForSeconds(0.5f);
        canJump = false;
    }

    /// <summary>
    /// 点数表示
    /// </summary>
    private void _finishGame()
    {
        player.EndGame();
        this.isFinish = true;
        StartCoroutine(GameEnd());

        return;
    }

    IEnumerator GameEnd(){
        // Waits 3 s, longer than the 1 s score tween, so the final currentPoint is compared and
        // saved.
        yield return new WaitForSeconds(3);
        _setBestScore();
    }

    /// <summary>
    /// スコア判定後結果表示
    /// </summary>
    private void _setBestScore() {
        // A tie with the stored best is not a new best. bestPoint was loaded in Start.
        if (bestPoint < this.currentPoint) {
            Debug.Log("running best update");
            isBestUpdate = true;
            PlayerPrefs.SetInt(Constants.trampolineBestScoreKey, currentPoint);
        }
        _judgeNextStage();
    }
    private void _judgeNextStage() {
        // Training skips result points, experience and ranking, but the pass check below still
        // runs.
        if (!AllGameDifinition.trainingFlag)
        {
            _setTotalPoint();
        }
        // The score must be strictly above the pass point for the next game to unlock and the
        // stage to count as complete.
        if (currentPoint > AllGameDifinition.trampolinePassPoint)
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeTrampoline);
            AllGameDifinition.passString = AllGameDifinition.trampolinePassPoint.ToString() + " P";
            AllGameDifinition.resultString = currentPoint.ToString() + " P ";
            AllGameDifinition.pointString = resultPoint.ToString() + " P";
            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4, true);

            if (AllGameDifinition.isDecathlon)
            {
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }
        }
        else
        {
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4);
        }
    }

    /// <summary>
    /// トータルポイント
    /// </summary>
    private void _setTotalPoint()
    {
        int difficultlyBonus = 0;
        // A difficulty outside 0 to 2 adds no bonus.
        if (AllGameDifinition.difficulty == 0) { difficultlyBonus = 300; }
        else if (AllGameDifinition.difficulty == 1) { difficultlyBonus = 500; }
        else if (AllGameDifinition.difficulty == 2) { difficultlyBonus = 800; }
        // Example with a pass point of 3000: a score of 7000 gives 4000/40 = 100, plus 500 at
        // difficulty 1, for 600. A score of 12000 gives 9000/20 = 450 before the bonus. The
        // division is integer, so a score below the pass point gives a negative value.
        if (currentPoint < 10000)
        {
            resultPoint = (currentPoint - AllGameDifinition.trampolinePassPoint) / 40;
        }
        else
        {
            resultPoint = (currentPoint - AllGameDifinition.trampolinePassPoint) / 20;
        }
        resultPoint = resultPoint + difficultlyBonus;

        //経験値
        if (AllGameDifinition.isDecathlon)
        {
            // This must run before the ranking checks below, because it sets
            // isDecathlonBestUpdate.
            _setDecathlonTotalPoint();
        }
        else
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }
        //ランキング送信（ベストポイント更新時送信）
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        // If both bests improved, one call carries both values; otherwise the value that did not
        // improve is sent as 0.
        if (isBestUpdate && isDecathlonBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, currentPoint, AllGameDifinition.totalPoint);
            }
        }
        else
        {
            if (isBestUpdate)
            {
                if (userName != null)
                {
                    Debug.Log("ranking send single");
                    SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, (float)currentPoint, 0);
                }
            }
            else
            {
                if (isDecathlonBestUpdate && userName != null)
                {
                    SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
                }
            }
        }
    }

    /// <summary>
    /// 十種競技総ポイント表示
    /// </summary>
    private void _setDecathlonTotalPoint()
    {
        // Adds this event's points to the running decathlon total and shows it straight away.
        AllGameDifinition.totalPoint += resultPoint;
        decathlonTotalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
        int lastPlayListCount = AllGameDifinition.playListCount;
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + lastPlayListCount);
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
        // The stored best is compared and saved only when this event is the last in the playlist.
        if (AllGameDifinition.playListCurrentNum == lastPlayListCount)
        {
            int decathlonBestPoint = 0;
            if (lastPlayListCount == 3)
            {
                decathlonBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (lastPlayListCount == 5)
            {
                decathlonBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (lastPlayListCount == 12)
            {
                decathlonBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            if (AllGameDifinition.totalPoint > decathlonBestPoint)
            {
                isDecathlonBestUpdate = true;
                if (lastPlayListCount == 3)
                {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (lastPlayListCount == 5)
                {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (lastPlayListCount == 12)
                {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }
            }
        }
        // Advances to the next event whether or not a best was saved.
        AllGameDifinition.playListCurrentNum++;
    }
}
