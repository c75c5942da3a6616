/*
 * Runs one canoe round in Unity from setup to result. Start scales the background to the screen,
 * fills the HUD from saved data and shows the how-to-play canvas. GameStart then uses Invoke
 * timers to spawn enemy waves, gates and items. While the round runs, FixedUpdate fills the bomb
 * gauge, and gate and item callbacks change canoePoint while DOTween counts the shown score toward
 * it. When the emitter runs out of waves, a final enemy appears and later a goal. CanoeGoal or
 * GameOver set status to goal, which every Invoke-driven spawn method checks, then save the best
 * score, compute reward points and hand the outcome to StageController.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanoeGameController : MonoBehaviour
{
    public AudioClip clip;
    public CanoeBackGround backGround;
    public GameObject emitter;
    public GameObject[] defaultFieldList;
    public GameObject playerObj;
    public GameObject enemyObj;
    /// <summary>
    /// Stays true while CanoeEmitter.SetEmitter keeps returning true. The first time it returns
    /// false, the next SetEmitter tick starts the final enemy and cancels its own repeat.
    /// </summary>
    bool enemyRemain;
    //ゲート
    public GameObject gateObj;
    //ゴール
    public GameObject goalObj;
    /// <summary>
    /// Holds only the most recently spawned gate, so _setBestScore can stop only that gate and the
    /// goal. Older gates keep whatever movement state they had.
    /// </summary>
    GameObject gate;
    GameObject goal;
    
    public Canvas ActionCanvas;
    public Canvas MiniActionCanvas;
    public Canvas PauseCanvas;
    //体力
    public Image Life1;
    /// <summary>
    /// Life1 to Life6 are drawn in order. GainLifePoint shows the first n by toggling
    /// Image.enabled, while AddLefePoint activates the GameObjects of slots 4 to 6.
    /// </summary>
    public Image Life2;
    public Image Life3;
    public Image Life4;
    public Image Life5;
    public Image Life6;

    CanoePlayer player;
    PlayerRun commonRun;
    Camera mainCamera;

    //ボムのスライダー
    public Slider BombSlider;
    //ボム使用不可画像
    public Image BombNoUseImage;
    //bomb必要ポイント
    float BombSliderValue;
    //bomb使用可能
    bool CanUseBomb;

    CanoeStatus canoeStatus;
    GameStatus status;

    //カヤックポイント
    int canoePoint;
    //表示中のカヤックポイント
    int shownPoint;
    //比較用カヤックポイント
    int resultPoint;

    //ベスト記録更新フラグ
    bool isBestUpdate;
    /// <summary>
    /// Set only by _setDecathlonTotalPoint, on the last event of a decathlon list whose total beats
    /// the stored one. Together with isBestUpdate it decides which ranking values are sent.
    /// </summary>
    bool isDecathlonBestUpdate;

    //レーザービームの強さ
    float bulletAttackPower;

    public Canvas ButtonCanvas;
    //タップしてスタート説明のキャンバスオブジェクト
    GameObject itemCanvas;

    //ベストスコア更新表示文言
    public Text bestScoreUpdateText;

    //通過点数
    public Text passTimeText;

    //ベストポイント
    public Text bestTimeText;

    public Text miniPassTimeText;

    //ベストポイント
    public Text miniBestTimeText;

    //経過時間
    public Text runTimeText;

    /// <summary>
    /// Floating "500 P" or "- 500 P" text for a gate result. RemoveGateResultText clears it after
    /// 1.5 seconds.
    /// </summary>
    public Text canoeGetPointText;
    //スコア
    public Text canoePointText;

    //ポイント合計
    public Text totalPointText;
    public Text totalBestPointText;

    public Text decathlonTotalPointTitleText;
    public Text decathlonTotalPointText;
    public Text decathlonTotalBestPointTitleText;
    public Text decathlonTotalBestPointText;

    /// <summary>
    /// Read from PlayerPrefs when the scene starts (and again in _moveCamera). _setBestScore
    /// compares the final canoePoint against this cached value, not a fresh read.
    /// </summary>
    int bestCanoePoint;
    //ゲーム開始フラグ
    bool canStart;
    //クリック回数
    int clickCount;
    //カメラの移動用
    Coroutine moveCameraCrt;

    //説明用を表示するCanvas
    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    //タップ！
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;
    //ゴールの座標最終地点
    float goalPosY;

    /// <summary>
    /// Locks the gate result for 1.5 seconds. After a success, GateFault is ignored, and after a
    /// fault, GateSuccess is ignored, until RemoveGateResultText resets it to none. So a success
    /// and a fault reported inside that window do not both apply.
    /// </summary>
    private enum CanoeStatus
    {
        none,
        success,
        fault
    }

    /// <summary>
    /// Creates the portrait item canvas once, at load, and keeps it hidden until OpenItemCanvas
    /// shows it.
    /// </summary>
    void Awake()
    {
        //タブレット縦画面用のキャンバスを非表示にしておく。スタートボタン押下時に表示する
        GameObject itemCanvasPrefab = ResourceCache.Load("Common/ItemCanvasTate");
        itemCanvas = Instantiate(itemCanvasPrefab, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }

    /// <summary>
    /// スタートボタン押下時にタブレット縦持ちでのアイテム説明キャンバスを表示する
    /// </summary>
    public void OpenItemCanvas()
    {
        itemCanvas.SetActive(true);
    }

    /// <summary>
    /// Runs once before play. The order matters: setCanoeInfo must fill
    /// AllGameDifinition.canoePassPoint before _getPassTime draws it. The camera must also be
    /// cached before GameStart schedules SetGate, which reads screen edges through it.
    /// </summary>
    void Start()
    {
        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);

        float screenWidth = (float)Screen.width;
        float screenHeight = (float)Screen.height;
        // 0.5625 is 9/16, the portrait aspect the background was laid out for.
        float designated_aspect = 0.5625f;
        float real_aspect = screenWidth / screenHeight;

        // Only the width is stretched, by the ratio of the real aspect to the designed one. On a
        // 1080x2400 screen, real_aspect is 0.45, so the x scale is multiplied by 0.45 / 0.5625 =
        // 0.8.
        float newScale = backGround.transform.localScale.x * (real_aspect / designated_aspect);
        backGround.transform.localScale = new Vector3(newScale, backGround.transform.localScale.y, 1);

        status = GameStatus.ready;

        //パスポイントの設定
        AllGameDifinition.setCanoeInfo();

        player = playerObj.GetComponent<CanoePlayer>();

        enemyRemain = true;

        canoePoint = 0;

        // The laser strength starts from the player's status and can later grow through
        // AddBulletAttackPower.
        bulletAttackPower = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetCanoeAttackPower();
        Debug.Log("bulletAttackPower : " + bulletAttackPower);

        _setDefaultUi();
        _getPassTime();
        _getBestScore();
        _getTotalPoint();

        GameObject camera = GameObject.Find("Main Camera");
        mainCamera = camera.GetComponent<Camera>();

        //一時停止解除
        AllGameDifinition.isCanoePause = false;

        // Forces the description canvas to a 1920x1080 rect centred at (960, 540) with unit scale,
        // whatever the prefab had.
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // A missing key reads as 0, meaning the guide has never been shown. On that first visit
        // the skip toggle is hidden and the flag is stored, so later visits offer the skip.
        if (PlayerPrefs.GetInt(Constants.howToPlayShownCanoe, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownCanoe, 1);
        }
        else
        {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        DescriptionCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs only in the start state. Because FixedUpdate stops while Time.timeScale is 0, pausing
    /// also freezes the gauge.
    /// </summary>
    void FixedUpdate()
    {
        if (status != GameStatus.start)
        {
            return;
        }

        //bomb使用可能状態で無い場合はslider値を上げて行く
        if (!CanUseBomb)
        {
            // Adds 0.001 per fixed step, so a full gauge takes 1000 steps. With Unity's default
            // 0.02 second fixed step, that is about 20 seconds.
            BombSliderValue += 0.001f;
            // On reaching 1 the slider is not set to 1 here. _canUseBomb resets the counter and
            // hides the lock image instead.
            if (BombSliderValue >= 1.0f)
            {
                //bomb使用可能フラグを立てる
                _canUseBomb();
            }
            else
            {
                BombSlider.value = BombSliderValue;
            }
        }
    }

    /// <summary>
    /// メソッド：bomb使用可能にするメソッド
    /// </summary>
    void _canUseBomb()
    {
        // Marks the bomb ready and restarts the counter at 0. FixedUpdate stops adding until
        // LaserBeam consumes the bomb.
        CanUseBomb = true;
        BombNoUseImage.gameObject.SetActive(false);
        BombSliderValue = 0.0f;
    }

    /// <summary>
    /// Fills the description text with the pass and best points, shows the canvas, puts the camera
    /// at (0, 0, -10) and starts moveCameraToStart. The handle is kept in moveCameraCrt.
    /// </summary>
    void _moveCamera()
    {
        // カメラ位置変更
        GameObject camera = GameObject.Find("Main Camera");

        //bestタイムの取得
        bestCanoePoint = PlayerPrefs.GetInt(Constants.canoeBestScorePointKey, 0);

        DescriptionText.text = "PASS : " + AllGameDifinition.canoePassPoint + " P\n"
           + "BEST : " + bestCanoePoint + " P";

        DescriptionCanvas.gameObject.SetActive(true);

        //ゴールの位置から口一へ移動
        Debug.Log("goal posx : " + goalPosY);
        camera.transform.position = new Vector3(0, 0, -10);

        moveCameraCrt = StartCoroutine(moveCameraToStart());
    }

    /// <summary>
    /// メソッド：ゴール位置から開始位置までカメラを移動
    /// </summary>
    IEnumerator moveCameraToStart()
    {
        // Waits 2 seconds of scaled time, then tweens the camera to (0, 0, -10) over 5 seconds.
        // When that finishes, it shrinks the description parts to 0.01 scale over 1 second. The
        // canvas is hidden only when the DescriptionImage shrink completes.
        GameObject cameraObj = GameObject.Find("Main Camera");

        yield return new WaitForSeconds(2.0f);

        cameraObj.transform.DOMove(new Vector3(0, 0, -10), 5.0f).OnComplete(() =>
        {
            Debug.Log("on complete");

            //ポイント表示
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f);
            //タップしてスタートを遅延させて消す
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1.0f).OnComplete(() =>
            {
                DescriptionCanvas.gameObject.SetActive(false);
                Debug.Log("on complete 2");
            });
            // The top buttons come back only when the camera's MoveToPlayer component is not
            // active and enabled.
            if (!cameraObj.GetComponent<MoveToPlayer>().isActiveAndEnabled)
            {
                //上ボタンを再描画
                ButtonCanvas.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// メソッド：説明キャンバスをスキップ
    /// </summary>
    public void SkipDescription()
    {
        // Acts only when the skip toggle is on. It then hides the guide, stops the CanoeHowToPlay
        // animation on the child named "GameObject", and turns the toggle off so it can be used
        // again.
        if (!DescriptionSkipToggle.isOn)
        {
            return;
        }

        DescriptionCanvas.gameObject.SetActive(false);
        //HowToPlayアニメーション停止
        DescriptionCanvas.transform.Find("GameObject").GetComponent<CanoeHowToPlay>().EndDescription();

        DescriptionSkipToggle.isOn = false;

        //カメラの位置を戻す
        GameObject cameraObj = GameObject.Find("Main Camera");
        // Puts the camera straight at the start position that moveCameraToStart would otherwise
        // tween to.
        cameraObj.transform.position = new Vector3(0, 0, -10);

        //上ボタンを再描画
        ButtonCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// メソッド：一時停止ボタン押下
    /// </summary>
    public void OpenPauseCanvas()
    {
        Debug.Log("open pause canvas");
        //一時停止
        Time.timeScale = 0;
        PauseCanvas.gameObject.SetActive(true);

        AllGameDifinition.isCanoePause = true;
    }

    /// <summary>
    /// メソッド：一時停止画面を閉じる
    /// </summary>
    public void ClosePauseCanvas()
    {
        // Restores normal time, which resumes every timer and tween frozen by OpenPauseCanvas.
        Time.timeScale = 1;
        PauseCanvas.gameObject.SetActive(false);

        AllGameDifinition.isCanoePause = false;
    }

    /// <summary>
    /// メソッド：説明再描画
    /// </summary>
    public void OpenDescription()
    {
        //HowToPlayは有効化(OnEnable)で再開
        DescriptionCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// メソッド：スタート文字を押下
    /// </summary>
    public void GameStart()
    {
        // Swaps the large HUD for the mini one and enters the start state. This state lets
        // FixedUpdate and the spawn callbacks act.
        ActionCanvas.gameObject.SetActive(false);
        MiniActionCanvas.gameObject.SetActive(true);

        ButtonCanvas.gameObject.SetActive(false);

        canStart = true;
        status = GameStatus.start;

        player.RunFirstStep();

        //playerの移動開始
        backGround.SetStartFlag(true);
        //敵の生成処理開始
        emitter.GetComponent<CanoeEmitter>().SetStartFlag(true);

        // Timeline: enemy waves at 3 seconds, then every 16. Gates at 5 seconds, then every 8. One
        // item enemy at 8 seconds. Random items at 10 seconds, then every 10. Each of these
        // methods returns early once status is goal.
        InvokeRepeating("SetEmitter", 3f, 16f);
        InvokeRepeating("SetGate", 5f, 8f);
        Invoke("SetItemEnemy", 8f);
        InvokeRepeating("SetRandomItem", 10f, 10f);
    }

    /// <summary>
    /// メソッド：エミッターをセット
    /// </summary>
    void SetEmitter()
    {
        if (status == GameStatus.goal)
        {
            return;
        }

        // Example: if the emitter returns false on the tick at 35 seconds (3 + 2×16), the tick at
        // 51 seconds starts EnemyStart. The final enemy then appears at 61 seconds, and the goal
        // follows 30, 40 or 50 seconds later.
        if (enemyRemain)
        {
            enemyRemain = emitter.GetComponent<CanoeEmitter>().SetEmitter();
        }
        else
        {
            StartCoroutine(EnemyStart());

            CancelInvoke("SetEmitter");
        }
    }

    void SetItemEnemy()
    {
        if (status == GameStatus.goal)
        {
            return;
        }
        emitter.GetComponent<CanoeEmitter>().SetItemEmitter();
    }

    void SetRandomItem()
    {
        if (status == GameStatus.goal)
        {
            return;
        }

        emitter.GetComponent<CanoeEmitter>().SetRandomEmitter();
    }

    /// <summary>
    /// メソッド：ゲートをセット
    /// </summary>
    void SetGate()
    {
        if (status == GameStatus.goal)
        {
            return;
        }

        // The gate x is picked inside 80% of the visible width, with a further 1-unit margin on
        // each side. If the view spans x from -3 to 3, the range is -3×0.8+1 = -1.4 to 3×0.8-1 =
        // 1.4.
        float x = Random.Range(this.getScreenTopLeft().x * 0.8f + 1, this.getScreenBottomRight().x * 0.8f - 1);
        // Spawns at the y that getScreenTopLeft returns, the negated bottom edge. With the camera
        // centred on y = 0 this is the top edge. The gate then moves by its CanoeFieldMove.
        gate = Instantiate(gateObj, new Vector2(x, this.getScreenTopLeft().y), Quaternion.identity);
        gate.GetComponent<CanoeFieldMove>().SetMovingFlag(true);

    }

    /// <summary>
    /// 描画テキスト用
    /// </summary>
    public int Number
    {
        // Displayed score, which lags canoePoint. DOTween drives this setter frame by frame, so
        // the text counts toward the target over 1 second.
        get
        {
            return shownPoint;
        }
        set
        {
            shownPoint = value;
            canoePointText.text = shownPoint.ToString();
        }
    }

    /// <summary>
    /// カヤック獲得ポイント再描画
    /// </summary>
    public void AddPoint(int point)
    {
        //既にゴールの場合は何もしない
        if (status == GameStatus.goal)
        {
            return;
        }

        // Each tween starts from the value currently shown. A new tween started mid-count
        // continues from there toward the latest total.
        canoePoint += point;
        DOTween.To(() => Number, (x) => Number = x, canoePoint, 1);
    }

    /// <summary>
    /// メソッド：ゲート通過失敗
    /// </summary>
    public void GateFault()
    {
        //ゴールした後は加算しない
        if (status == GameStatus.goal)
        {
            return;
        }

        // During the success lock, a fault report is dropped entirely. No text and no penalty.
        if (canoeStatus == CanoeStatus.success)
        {
            return;
        }

        canoeGetPointText.text = "- 500 P";

        // The score never goes below 0. A score of 300 becomes 0, and a score of 800 becomes 300.
        if (canoePoint >= 500)
        {
            canoePoint -= 500;
            DOTween.To(() => Number, (x) => Number = x, canoePoint, 1);
        }
        else
        {
            canoePoint = 0;
            DOTween.To(() => Number, (x) => Number = x, 0, 1);
        }
        canoeStatus = CanoeStatus.fault;
        StartCoroutine(RemoveGateResultText());
    }

    /// <summary>
    /// メソッド：ゲート通過成功
    /// </summary>
    public void GateSuccess(Vector3 pos)
    {
        //ゴールした後は加算しない
        if (status == GameStatus.goal)
        {
            return;
        }

        if (canoeStatus == CanoeStatus.fault)
        {
            return;
        }

        // The popup is placed at the given position, taken as local to the text's parent, before
        // the 500 points are added.
        canoeGetPointText.transform.localPosition = pos;
        canoeGetPointText.text = "500 P";
        canoePoint += 500;
        DOTween.To(() => Number, (x) => Number = x, canoePoint, 1);
        canoeStatus = CanoeStatus.success;
        StartCoroutine(RemoveGateResultText());
    }

    /// <summary>
    /// メソッド：ゲート通過結果コルーチン
    /// </summary>
    IEnumerator RemoveGateResultText()
    {
        // Every gate result starts its own coroutine. An earlier one still waiting will also reset
        // the lock and clear the text when its own 1.5 seconds end.
        yield return new WaitForSeconds(1.5f);

        canoeStatus = CanoeStatus.none;
        canoeGetPointText.text = string.Empty;
    }

    /// <summary>
    /// メソッド :アイテム獲得ポイント再描画
    /// </summary>
    public void GetItemPoint(int point)
    {
        //既にゴールの場合は何もしない
        if (status == GameStatus.goal)
        {
            return;
        }

        // Same path as AddPoint: ignored after the goal, otherwise added and counted up over 1
        // second.
        canoePoint += point;
        DOTween.To(() => Number, (x) => Number = x, canoePoint, 1);
    }

    /// <summary>
    /// リスペクトライフ獲得処理　フィールド切り替えで初期化されるため
    /// </summary>
    public void AddLefePoint(int hitPoint)
    {
        // Only activates the GameObjects for slots 4 to 6. It never deactivates them, and values
        // outside 4 to 6 change nothing.
        if (hitPoint == 4)
        {
            Life4.gameObject.SetActive(true);
        }
        else if (hitPoint == 5)
        {
            Life4.gameObject.SetActive(true);
            Life5.gameObject.SetActive(true);
        }
        else if (hitPoint == 6)
        {
            Life4.gameObject.SetActive(true);
            Life5.gameObject.SetActive(true);
            Life6.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// メソッド：ライフポイント獲得
    /// </summary>
    public void GainLifePoint(int hitPoint)
    {
        //既にゴールの場合は何もしない
        if (status == GameStatus.goal)
        {
            return;
        }

        Debug.Log("gain life point : " + hitPoint);

        // A hitPoint from 0 to 5 enables exactly that many leading icons and disables the rest.
        // Any other value, including 6, leaves the icons as they are.
        if (hitPoint == 5)
        {
            Life1.enabled = true;
            Life2.enabled = true;
            Life3.enabled = true;
            Life4.enabled = true;
            Life5.enabled = true;
            Life6.enabled = false;
        }
        else if (hitPoint == 4)
        {
            Life1.enabled = true;
            Life2.enabled = true;
            Life3.enabled = true;
            Life4.enabled = true;
            Life5.enabled = false;
            Life6.enabled = false;
        }
        else if (hitPoint == 3)
        {
            Life1.enabled = true;
            Life2.enabled = true;
            Life3.enabled = true;
            Life4.enabled = false;
            Life5.enabled = false;
            Life6.enabled = false;
        }
        else if (hitPoint == 2)
        {
            Life1.enabled = true;
            Life2.enabled = true;
            Life3.enabled = false;
            Life4.enabled = false;
            Life5.enabled = false;
            Life6.enabled = false;
        }
        else if (hitPoint == 1)
        {
            Life1.enabled = true;
            Life2.enabled = false;
            Life3.enabled = false;
            Life4.enabled = false;
            Life5.enabled = false;
            Life6.enabled = false;
        }
        else if (hitPoint == 0)
        {
            Life1.enabled = false;
            Life2.enabled = false;
            Life3.enabled = false;
            Life4.enabled = false;
            Life5.enabled = false;
            Life6.enabled = false;
        }
    }

    /// <summary>
    /// ブラックホール出現
    /// </summary>
    public void AppearBlackHole(bool flag, Vector2 pos)
    {
        // Passes the flag and position straight to the player's TargetAppear.
        player.TargetAppear(flag, pos);
    }

    /// <summary>
    /// カヤックゴール
    /// </summary>
    public void CanoeGoal()
    {
        // Goal and game over end the round the same way. Whether the player passes is decided by
        // score in _judgeNextStage, not by which method was called.
        _setBestScore();
    }

    /// <summary>
    /// メソッド：ゲームオーバー時
    /// </summary>
    public void GameOver()
    {
        _setBestScore();
    }

    /// <summary>
    /// レーザー威力の増加
    /// </summary>
    public void AddBulletAttackPower(float add)
    {
        bulletAttackPower += add;
    }

    /// <summary>
    /// レーザーの威力取得
    /// </summary>
    public float GetBulletAttackPower()
    {
        return bulletAttackPower;
    }

    /// <summary>
    /// メソッド：レーザー発射
    /// </summary>
    public void LaserBeam()
    {
        // Fires only with a full gauge. It spends the gauge, shows the lock image again and lets
        // FixedUpdate refill from 0.
        if (!CanUseBomb)
        {
            return;
        }

        CanUseBomb = false;
        BombNoUseImage.gameObject.SetActive(true);
        player.LaserBeam();
    }


    /// <summary>
    /// メソッド：Bestスコアのセット
    /// </summary>
    void _setBestScore()
    {
        Debug.Log("Game end.");
        // Status is set first so every guarded method ignores later points, life changes and
        // spawns. Then the scrolling background, the last gate and the goal are stopped.
        status = GameStatus.goal;

        backGround.SetStartFlag(false);

        //停止
        if (gate != null)
        {
            gate.GetComponent<CanoeFieldMove>().SetMovingFlag(false);
        }

        //停止
        if (goal != null)
        {
            goal.GetComponent<CanoeFieldMove>().SetMovingFlag(false);
        }


        // Only a strictly higher score is saved and flagged as a new best. A tie is not.
        if (canoePoint > bestCanoePoint)
        {
            bestScoreUpdateText.gameObject.SetActive(true);
            bestScoreUpdateText.text = "BEST SCORE !";
            isBestUpdate = true;
            PlayerPrefs.SetInt(Constants.canoeBestScorePointKey, canoePoint);
            PlayerPrefs.Save();
        }

        _judgeNextStage();
    }

    /// <summary>
    /// メソッド：ポイント猟奇き時間に応じて次のステージに進むか判定するメソッド
    /// </summary>
    void _judgeNextStage()
    {
        // Outside training, rewards, experience and rankings are computed. In training,
        // _setTotalPoint is skipped and resultPoint keeps its initial 0.
        if (!AllGameDifinition.trainingFlag)
        {
            _setTotalPoint();
        }

        //ポイント猟奇期判定
        if (canoePoint > AllGameDifinition.canoePassPoint)
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeCanoe);
            //通過クリアポイント
            AllGameDifinition.passString = AllGameDifinition.canoePassPoint.ToString() + " P";
            AllGameDifinition.resultString = canoePoint.ToString() + " P";
            AllGameDifinition.pointString = resultPoint.ToString() + " P";

            //クリア画面表示依頼
            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4.0f, true);

            if (AllGameDifinition.isDecathlon)
            {
                //合計スコアを設定する
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }
        }
        else
        {
            //ゲームオーバー表示
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4.0f);
        }
    }

    /// <summary>
    /// メソッド：初回クリアで得られるポイントの足し算
    /// </summary>
    void _setTotalPoint()
    {
        // Reward = base by difficulty + the score above the pass point divided by 200, or by 180
        // from 20000 up. Difficulty 0, 1 and 2 give 500, 700 and 900 bases (300, 500 and 800 in a
        // decathlon). It runs before the pass check in _judgeNextStage.
        int addPoint = 0;
        if (!AllGameDifinition.isDecathlon)
        {
            if (AllGameDifinition.difficulty == 0)
            {
                addPoint = 500;
            }
            else if (AllGameDifinition.difficulty == 1)
            {
                addPoint = 700;
            }
            else if (AllGameDifinition.difficulty == 2)
            {
                addPoint = 900;
            }
        }
        else
        {
            if (AllGameDifinition.difficulty == 0)
            {
                addPoint = 300;
            }
            else if (AllGameDifinition.difficulty == 1)
            {
                addPoint = 500;
            }
            else if (AllGameDifinition.difficulty == 2)
            {
                addPoint = 800;
            }
        }


        if (canoePoint < 20000)
        {
            // Integer division truncates. With a pass point of 10000 and a score of 14000 at
            // difficulty 1 outside a decathlon: 4000/200 = 20, plus 700 = 720. A score of 25000
            // instead gives 15000/180 = 83, plus 700 = 783.
            resultPoint = (canoePoint - AllGameDifinition.canoePassPoint) / 200;
        }
        else
        {
            resultPoint = (canoePoint - AllGameDifinition.canoePassPoint) / 180;
        }

        resultPoint += addPoint;

        if (AllGameDifinition.isDecathlon)
        {
            _setDecathlonTotalPoint();
        }
        else
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }
        // ランキング更新
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        // A new single best and a new decathlon best send both scores. Otherwise the side without
        // a new best is sent as 0.
        if (isBestUpdate && isDecathlonBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, canoePoint, AllGameDifinition.totalPoint);
            }
        }
        else if (isBestUpdate)
        {
            if (userName != null)
            {
                Debug.Log("ranking send single");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, canoePoint, 0);
            }
        }
        else if (isDecathlonBestUpdate)
        {
            if (userName != null)
            {
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
            }
        }
    }

    /// <summary>
    /// デカスロンの場合、合計ポイントを増加する
    /// </summary>
    void _setDecathlonTotalPoint()
    {
        // Adds this event's reward to the shared decathlon total. Only on the last event, when
        // playListCurrentNum equals playListCount, is the total compared with the stored best.
        AllGameDifinition.totalPoint += resultPoint;
        totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";

        int listCount = AllGameDifinition.playListCount;
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + listCount);

        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);

        if (AllGameDifinition.playListCurrentNum == listCount)
        {
            //現在の合計点数を呼び出して、比較する
            int currentTotalPoint = 0;
            // Only lists of 3, 5 or 12 have a stored best. Any other length compares against 0, so
            // a positive total sets isDecathlonBestUpdate without saving anything.
            if (listCount == 3)
            {
                currentTotalPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (listCount == 5)
            {
                currentTotalPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (listCount == 12)
            {
                currentTotalPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }

            if (AllGameDifinition.totalPoint > currentTotalPoint)
            {
                isDecathlonBestUpdate = true;

                if (listCount == 3)
                {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (listCount == 5)
                {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                }
                else if (listCount == 12)
                {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }
            }
        }
        // Advanced on every decathlon event, so the next event's check for the last event uses the
        // updated index.
        AllGameDifinition.playListCurrentNum++;
    }

    /// <summary>
    /// メソッド：初回再生時UI反映処理
    /// </summary>
    void _setDefaultUi()
    {
        // Starts with the full HUD and hides the mini HUD and the new-best banner. GameStart swaps
        // the two HUDs.
        MiniActionCanvas.gameObject.SetActive(false);
        ActionCanvas.gameObject.SetActive(true);

        bestScoreUpdateText.gameObject.SetActive(false);
    }

    /// <summary>
    /// メソッド：通過点描画
    /// </summary>
    void _getPassTime()
    {
        // The pass point is drawn on both HUDs from the value set by setCanoeInfo.
        passTimeText.text = AllGameDifinition.canoePassPoint + " P";
        miniPassTimeText.text = AllGameDifinition.canoePassPoint + " P";

    }

    /// <summary>
    /// メソッド：Bestの点数取得と描画
    /// </summary>
    void _getBestScore()
    {
        //bestタイムの取得
        bestCanoePoint = PlayerPrefs.GetInt(Constants.canoeBestScorePointKey, 0);
        // A missing key reads as 0, so the first play shows "0 P".
        bestTimeText.text = bestCanoePoint + " P";

        //ミニキャンバス
        miniBestTimeText.text = bestCanoePoint + " P";
    }

    /// <summary>
    /// メソッド：ポイント合計取得と描画
    /// </summary>
    void _getTotalPoint()
    {
        //デカスロンの場合
        if (AllGameDifinition.isDecathlon)
        {
            // The decathlon HUD shows the running total and the stored best for the list length.
            // Lengths other than 3, 5 or 12 show 0. Outside a decathlon, all four decathlon texts
            // are hidden.
            decathlonTotalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";

            //現在のベスト合計を取得
            int bestPoint = 0;
            if (AllGameDifinition.playListCount == 3)
            {
                bestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            }
            else if (AllGameDifinition.playListCount == 5)
            {
                bestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            }
            else if (AllGameDifinition.playListCount == 12)
            {
                bestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            decathlonTotalBestPointText.text = bestPoint.ToString() + " P";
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
    /// メソッド：最後の敵出現制御
    /// </summary>
    IEnumerator EnemyStart()
    {
        // After a 10-second delay, the final enemy is switched on and started. The goal wait is
        // 30, 40 or 50 seconds for difficulty 0 (or any other value), 1 and 2.
        yield return new WaitForSeconds(10f);

        enemyObj.SetActive(true);
        enemyObj.GetComponent<CanoeEnemy>().StartEnemy();

        var time = 30.0f;
        if (AllGameDifinition.difficulty == 1)
        {
            time = 40.0f;
        }
        else if (AllGameDifinition.difficulty == 2)
        {
            time = 50.0f;
        }

        StartCoroutine(GoalAppear(time));
    }

    /// <summary>
    /// メソッド：ゴール出現制御
    /// </summary>
    IEnumerator GoalAppear(float time)
    {
        // After the wait, the goal is spawned at x = 0 on the top edge and set moving. It is kept
        // in goal so _setBestScore can stop it.
        yield return new WaitForSeconds(time);
        //ゴール出現
        goal = Instantiate(goalObj, new Vector2(0,this.getScreenTopLeft().y), Quaternion.identity);
        goal.GetComponent<CanoeFieldMove>().SetMovingFlag(true);
    }

    /// <summary>
    /// ゲーム画面左上の位置の座標を取得する
    /// </summary>
    Vector3 getScreenTopLeft()
    {
        // Converts the screen origin, its bottom-left corner, to world space and negates y. When
        // the camera is centred on y = 0, that y is the top edge.
        Vector3 vec = mainCamera.ScreenToWorldPoint(Vector3.zero);
        vec.Scale(new Vector3(1, -1, 1));
        return vec;
    }

    /// <summary>
    /// ゲーム画面右下の位置の座標を取得する
    /// </summary>
    Vector3 getScreenBottomRight()
    {
        // Converts the screen's top-right corner and negates y. The resulting x is the right edge
        // that SetGate uses.
        Vector3 vec = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        vec.Scale(new Vector3(1, -1, 1));
        return vec;
    }

    /// <summary>
    /// The flow is ready in Start, start in GameStart and goal in _setBestScore. Most gameplay
    /// methods act only in start, or return early once the state is goal.
    /// </summary>
    private enum GameStatus
    {
        ready,
        countDown,
        start,
        goal
    }
}
