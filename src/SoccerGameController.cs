/*
 * Runs one kick or a ten-kick series of a soccer mini-game that pays for gacha draws and then
 * reveals the prizes. StartGache charges free tickets first and then 300 exp per kick, saving to
 * PlayerPrefs. StartBallMove arms a kick and moves the keeper. The keeper, post and goal triggers
 * then call HitKeeper or GetGoal, and the shared gameStatus lets only the first outcome of each
 * kick count. A single kick ends in RemoveResultText or GetGachaResult. A series loops through
 * TenGachaContinue until ten kicks are counted, then reveals one prize per goal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using DG.Tweening;
using System.Collections;

/// <summary>
/// サッカーゲームのコントローラークラス
/// </summary>
public class SoccerGameController : MonoBehaviour {

  /// <summary>
	/// サウンド
	/// </summary>
  public AudioClip clip;
  /// <summary>
	/// スタミナ管理クラス
	/// </summary>
	public StaminaManager staminaObj;
  /// <summary>
	/// ボールキッククラス
	/// </summary>
	public SoccerBallKick ballKick;
  /// <summary>
	/// ゴールポストクラス
	/// </summary>
	public SoccerPostHit postHit;
  /// <summary>
	/// ゴールトップトリガークラス
	/// </summary>
	public SoccerGoalTrigger[] goalTriggerList;

  /// <summary>
  /// キックオフ画面背景イメージ
  /// </summary>
	public Image KickOffBackImage;
  /// <summary>
  /// キックオフボタン
  /// </summary>
	public Button KickOffButton;
  /// <summary>
  /// ガチャ券不足のキャンバス
  /// </summary>
	public Canvas NoExpCanvas;
  /// <summary>
  /// ホームボタン
  /// </summary>
	public Button HomeButton;
    /// <summary>
  /// ホームボタン２番目（ガチャ結果表示後）
  /// </summary>
	public Button HomeButton2;
    /// <summary>
  /// リトライボタン
  /// </summary>
	public Button RetryButton;
  /// <summary>
  /// リトライボタン（10）
  /// </summary>
	public Button RetryTenButton;
  /// <summary>
	/// サッカーボールゲームオブジェクト
	/// </summary>
	public GameObject soccerBall;
  /// <summary>
	/// ガチャ結果用ゲームオブジェクト
	/// </summary>
	public GameObject gachaResult;
  /// <summary>
	/// ガチャ結果アイテムのゲームオブジェクト
	/// </summary>
	public GameObject gachaResultObj;
  /// <summary>
	/// ガチャ結果アイテムのゲームオブジェクト（上部カーテン用）
	/// </summary>
	public GameObject gachaResultTop;
  /// <summary>
	/// ガチャ結果アイテムのゲームオブジェクト（下部カーテン用）
	/// </summary>
	public GameObject gachaResultBottom;
  /// <summary>
	/// ゴールキーパー（右）
	/// </summary>
	public GameObject rightKeeper;
  /// <summary>
	/// ゴールキーパー（左）
	/// </summary>
	public GameObject leftKeeper;
  /// <summary>
	/// ガチャ結果ゲームオブジェクトのrectTransform
	/// </summary>
	private RectTransform gachaResultRect;
  /// <summary>
	/// ガチャ結果ゲームオブジェクトのscale
	/// </summary>
	private Vector3 gachaResultScale;
  /// <summary>
	/// ガチャ結果アイテムのRectTransform（上部カーテン用）
	/// </summary>
	private RectTransform gachaResultTopRect;
  /// <summary>
	/// ガチャ結果アイテムのRectTransform（下部カーテン用）
	/// </summary>
	private RectTransform gachaResultBottomRect;
  /// <summary>
	/// ゴールトリガー上部
	/// </summary>
	public SoccerGoalTrigger goalTop;
  /// <summary>
	/// ゴールトリガー中央
	/// </summary>
	public SoccerGoalTrigger goalCenter;
  /// <summary>
	/// ゴールトリガー下部
	/// </summary>
	public SoccerGoalTrigger goalBottom;
  /// <summary>
	/// ガチャエフェクトのゲームオブジェクト
	/// </summary>
	public GameObject silverEffect;
  /// <summary>
	/// ガチャエフェクトのゲームオブジェクト
	/// </summary>
	public GameObject goldEffect;
  /// <summary>
	/// ガチャエフェクトのゲームオブジェクト
	/// </summary>
	public GameObject rainbowEffect;
  /// <summary>
	/// ゴールキーパー本体
	/// </summary>
	public SoccerKeeper keeper;
  /// <summary>
  /// GOALテキスト
  /// </summary>
	public Text resultText;
  /// <summary>
  /// ガチャ券数テキスト
  /// </summary>
	public Text TicketCountText;
    #region 10連ガチャ用
    /// <summary>
    /// 残りチャレンジ回数テキスト
    /// </summary>
    public Text TenGachaChallengeText;
    /// <summary>
    /// 成功回数テキスト
    /// </summary>
    public Text TenGachaSuccessText;
    /// <summary>
    /// 失敗回数テキスト
    /// </summary>
    public Text TenGachaFailureText;
    #endregion

  /// <summary>
	/// メインカメラ
	/// </summary>
	private Camera mainCamera;
  /// <summary>
	/// ゲームステータス
	/// </summary>
	private GameStatus gameStatus;
  /// <summary>
  /// トータル経験値
  /// </summary>
  private int totalExp;
  /// <summary>
  /// ゴールキーパーの初期位置
  /// </summary>
  private int keeperPosType;

  #region 10連ガチャ用
  /// <summary>
  /// 10連ガチャかどうか
  /// </summary>
  private bool isTenCountGacha = false;
  /// <summary>
  /// ガチャ回数
  /// </summary>
  private int soccerGachaCount = 0;
  /// <summary>
  /// ガチャ成功回数
  /// </summary>
  private int soccerGachaSuccessCount = 0;
  /// <summary>
  /// ガチャ失敗回数
  /// </summary>
  private int soccerGachaFailureCount = 0;
  /// <summary>
  /// ガチャ結果回数
  /// </summary>
  private int soccerTenGachaResultCount = 0;
  /// <summary>
  /// ボールの初期位置
  /// </summary>
  private Vector2 ballStartPos;
  /// <summary>
  /// ゴールキーパーの初期位置
  /// </summary>
  private Vector2 keeperStartPos;
  #endregion

  /// <summary>
  /// 広告見た後のキャンバス
  /// </summary>
  public Canvas AdResultCanvas;
  /// <summary>
  /// 広告見た後のテキスト
  /// </summary>
  public Text AdResultText;

  /// <summary>
	/// ゲームのステータス列挙クラス
	/// </summary>
	enum GameStatus {
    /// <summary>
    /// none holds until the first kick, start holds while the ball is in play, and goal or keep
    /// records the outcome; HitKeeper and GetGoal act only from start, so only the first outcome of
    /// a kick counts.
    /// </summary>
    none = 0,
    start,
    goal,
    keep
  }

  /// <summary>
	/// ゴールの軌道（SoccerGoalTrigger.goalType と同じ値、1 = 上, 2 = 中, 3 = 下）
	/// </summary>
	public class GoalType {
    public const int BACK = 1;
    public const int MIDDLE = 2;
    public const int FORE = 3;
  }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
    SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);

    // 10連ガチャかどうか
    isTenCountGacha = AllGameDifinition.isTenCountGacha;
    if (isTenCountGacha) {
      TenGachaChallengeText.gameObject.SetActive(true);
      TenGachaSuccessText.gameObject.SetActive(true);
      TenGachaFailureText.gameObject.SetActive(true);
      TenGachaChallengeText.text = "Challenge  :  10";
      TenGachaSuccessText.text = "Success  :  0";
      TenGachaFailureText.text = "Failure  :  0";
    } else {
      TenGachaChallengeText.gameObject.SetActive(false);
      TenGachaSuccessText.gameObject.SetActive(false);
      TenGachaFailureText.gameObject.SetActive(false);
    }

    // The end-of-round buttons stay hidden until a kick or series finishes; each finishing path
    // below turns all three back on together.
    HomeButton.gameObject.SetActive(false);
		RetryButton.gameObject.SetActive(false);
    RetryTenButton.gameObject.SetActive(false);

    // The camera is looked up by object name; the screen-edge helpers used by the curtain
    // animation depend on it.
    GameObject cameraObj = GameObject.Find("Main Camera");
    mainCamera = cameraObj.GetComponent<Camera>();
    gameStatus = GameStatus.none;
    // 0 means the centre keeper; 1 or 2 is set when a side keeper is shown, and MoveKeeper uses
    // this value to choose its odds.
    keeperPosType = 0;
    resultText.text = string.Empty;

    gachaResultRect = gachaResult.GetComponent<RectTransform>();
		// The scale before any animation is kept so every reveal grows to twice this value rather
		// than compounding.
		gachaResultScale = gachaResult.transform.localScale;
    gachaResultTopRect = gachaResultTop.GetComponent<RectTransform>();
    gachaResultBottomRect = gachaResultBottom.GetComponent<RectTransform>();

    int gachaTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
    TicketCountText.text = "x  " + gachaTicketCount.ToString();

    // Range with int arguments excludes the maximum, so this rolls 1 to 6: 1 shows the right
    // keeper (1 in 6), 2 the left (1 in 6), and 3 to 6 keep the centre keeper with keeperPosType 0
    // (4 in 6).
    int keeperPosRandomNum = Random.Range(1, 7); // 1, 2, 3, 4, 5, 6
    if (keeperPosRandomNum == 1) {
      rightKeeper.SetActive(true);
      keeperPosType = 1;
    } else if (keeperPosRandomNum == 2) {
      leftKeeper.SetActive(true);
      keeperPosType = 2;
    }
    
    // 10連ガチャ用
    ballStartPos = soccerBall.transform.position;
    // Both start positions are captured here so TenGachaContinue can put the ball and keeper back
    // between kicks.
    keeperStartPos = keeper.gameObject.transform.position;
    soccerGachaCount = 0;
  }

  /// <summary>
  /// シーンをリトライ
  /// </summary>
  /// <param name="flag">10連ガチャかどうか</param>
  public void RetryGame(bool flag) {
    // LoadScene completes on a later frame, so the static flag written after this call is already
    // set when the reloaded controller's Start reads it.
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    AllGameDifinition.isTenCountGacha = flag;
  }

  /// <summary>
  /// キックオフボタンクリック
  /// </summary>
	public void StartGache () {
    // Exp is loaded into the field here; HandleShowResult later adds ad rewards to this same
    // value.
    totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
    int ticketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
    Debug.Log("gachaFreeTicket : " + ticketCount);
    ticketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
    if (isTenCountGacha) {
      // Each kick costs one ticket or 300 exp, so ten kicks need tickets times 300 plus exp to
      // reach 3000; for example 3 tickets and 2200 exp give 900 + 2200 = 3100 and pass.
      if (((ticketCount * 300) + totalExp) < 3000) {
        NoExpCanvas.gameObject.SetActive(true);
        return;
      }
    } else {
        // A single kick passes with at least one ticket or at least 300 exp.
        if (ticketCount == 0 && totalExp < 300) {
        NoExpCanvas.gameObject.SetActive(true);
        return;
      }
    }

    int tryCount = 1;
    if (isTenCountGacha) {
      tryCount = 10;
    }
    // Tickets are spent first, one per kick, then 300 exp per kick: with 3 tickets and 2200 exp,
    // ten kicks use the 3 tickets and 2100 exp, leaving 100. Each step is written to PlayerPrefs
    // at once.
    for (int i = 1; i <= tryCount; i++) {
      if (ticketCount > 0) {
        ticketCount--;
        PlayerPrefs.SetInt(Constants.gachaFreeTicketCount, ticketCount);
        TicketCountText.text = "x  " + ticketCount.ToString();
      } else {
        totalExp = totalExp - 300;
        PlayerPrefs.SetInt(Constants.totalExpRemain, totalExp);
        staminaObj.SetTotalExp(totalExp);
      }
    }
    
    // The kick-off screen is hidden only after the charge is saved; the early returns above leave
    // it in place with the shortage canvas over it.
    KickOffBackImage.gameObject.SetActive(false);
    KickOffButton.gameObject.SetActive(false);
    HomeButton2.gameObject.SetActive(false);
	}

  /// <summary>
  /// ホームボタン
  /// </summary>
  public void GoHome() {
    // The play list is replaced with a single entry before the Loading scene is opened.
    AllGameDifinition.playList = new int[1];
    AllGameDifinition.playList[0] = 51;
    SceneManager.LoadScene("Loading");
  }

  /// <summary>
  /// 広告を見るボタン
  /// </summary>
  public void ShowAd()
  {
    // Nothing happens when no ad is ready; otherwise both canvases close and the rewarded
    // placement is shown, with the outcome passed to HandleShowResult.
    if (Advertisement.IsReady())
    {
      NoExpCanvas.gameObject.SetActive(false);
      AdResultCanvas.gameObject.SetActive(false);
      var options = new ShowOptions { resultCallback = HandleShowResult };
      Advertisement.Show("rewardedVideo", options);
    }
  }

  private void HandleShowResult(ShowResult result)
  {
    // The result canvas opens for every outcome; only a finished view grants exp.
    AdResultCanvas.gameObject.SetActive(true);
    switch (result)
    {
      case ShowResult.Finished:
        Debug.Log("The ad was successfully shown.");
        AdResultText.text = "500 Exp Get !!";
        // The reward is added to the in-memory totalExp, then pushed to the stamina display and
        // PlayerPrefs, so the next StartGache check sees it.
        totalExp = totalExp + 500;
        staminaObj.SetTotalExp(totalExp);
        PlayerPrefs.SetInt(Constants.totalExpRemain, totalExp);
        break;
      case ShowResult.Skipped:
        Debug.Log("The ad was skipped before reaching the end.");
        AdResultText.text = "You can get points if you see it to the end";
        break;
      case ShowResult.Failed:
        Debug.LogError("The ad failed to be shown.");
        AdResultText.text = "The viewing failed. Please try again";
        break;
    }
  }

  public void CloseAdResultCanvas() {
    AdResultCanvas.gameObject.SetActive(false);
  }

  /// <summary>
	/// ボール移動開始
	/// </summary>
	/// <param name="type">ボールの軌道</param>
	public void StartBallMove (int type) {
    Debug.Log("start ball move " + type);
    // Only ten-kick mode counts kicks; the count drives the remaining-kick text and the end of the
    // series.
    if (isTenCountGacha) {
      soccerGachaCount++;
    }
    
    // Setting start arms HitKeeper and GetGoal for this kick.
    gameStatus = GameStatus.start;
    keeper.MoveKeeper(type, keeperPosType);
	}

  /// <summary>
  /// ゴールの軌道を選択
  /// </summary>
  /// <param name="type"></param>
  public void SetGoalType(int type) {
    Debug.Log("goal type : " + type);
    // All three triggers receive the same type, so only the trigger whose own goalType matches can
    // report a goal.
    goalTop.SetTargetGoalType(type);
    goalCenter.SetTargetGoalType(type);
    goalBottom.SetTargetGoalType(type);
  }

  /// <summary>
	/// ボールがキーパーに命中
	/// </summary>
	public void HitKeeper () {
    if (gameStatus == GameStatus.start) {
      gameStatus = GameStatus.keep;
      resultText.text = "Fault...";

      // soccerGachaCount already includes this kick, so the tenth kick still has a count of 10 and
      // goes through TenGachaContinue, which ends the series.
      if (isTenCountGacha && (soccerGachaCount <= 10)) {
        soccerGachaFailureCount++;
        StartCoroutine(TenGachaContinue());
      } else {
        StartCoroutine(RemoveResultText());
      }
    }
	}

	/// <summary>
	/// ゴール（ガチャ実行）
	/// </summary>
	public void GetGoal () {
    if (gameStatus == GameStatus.start) {
      gameStatus = GameStatus.goal;
      resultText.text = "GOAL !!!";

      // In ten-kick mode a goal is only counted here; prizes are drawn after the tenth kick, one
      // per success.
      if (isTenCountGacha && (soccerGachaCount <= 10)) {
        soccerGachaSuccessCount++;
        StartCoroutine(TenGachaContinue());
      } else {
        StartCoroutine(RemoveResultText());
        StartCoroutine(GetGachaResult());
      }
    }
	}

  /// <summary>
  /// 10連ガチャ終了？
  /// </summary>
  /// <returns></returns>
  IEnumerator TenGachaContinue() {
    // The one-second wait keeps the result text visible before the counters update.
    yield return new WaitForSeconds(1.0f);
    Debug.Log("ten gacha continue...");
    resultText.text = string.Empty;
    // Example: after the fourth kick with 3 goals and 1 save the texts read Challenge 6, Success
    // 3, Failure 1.
    TenGachaChallengeText.text = "Challenge  :  " + (10 - soccerGachaCount);
    TenGachaSuccessText.text = "Success  :  " + soccerGachaSuccessCount;
    TenGachaFailureText.text = "Failure  :  " + soccerGachaFailureCount;

    // The series ends here without the reset below, so the field stays as the last kick left it.
    if (soccerGachaCount >= 10) {
      _tenGachaFinish();
      yield break;
    }

    // 初期化
    soccerBall.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    // Physics is switched off while the ball and keeper are moved back and on again afterwards, so
    // the move happens with no velocity carried over.
    soccerBall.GetComponent<Rigidbody2D>().simulated = false;
    soccerBall.transform.position = ballStartPos;

    keeper.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    keeper.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
    keeper.gameObject.GetComponent<Rigidbody2D>().simulated = false;
    keeper.gameObject.transform.position = keeperStartPos;

    // 移動可能状態にする
    soccerBall.GetComponent<Rigidbody2D>().simulated = true;
    keeper.gameObject.GetComponent<Rigidbody2D>().simulated = true;

    // 初期化
    soccerBall.GetComponent<SoccerBall>().ResetBall();
    // Each component clears its once-per-kick flags, so the next kick can again report a save, a
    // post hit or a goal.
    ballKick.ResetBallKick();
    keeper.ResetKeeper();
    postHit.ResetPostHit();
    foreach(var goalTrigger in goalTriggerList) {
      goalTrigger.ResetGoalTrigger();
    }

    // Both side keepers are hidden before the same 1-in-6 roll as in Start, so the next kick may
    // face a different keeper.
    rightKeeper.SetActive(false);
    leftKeeper.SetActive(false);
    int keeperPosRandomNum = Random.Range(1, 7);
    if (keeperPosRandomNum == 1) {
      rightKeeper.SetActive(true);
      keeperPosType = 1;
    } else if (keeperPosRandomNum == 2) {
      leftKeeper.SetActive(true);
      keeperPosType = 2;
    }
  }

  /// <summary>
  /// 10連ガチャ終了処理
  /// </summary>
  private void _tenGachaFinish() {
    // With no goals in the series there is nothing to draw, so balances are reloaded and the end
    // buttons shown at once; otherwise one prize per goal is revealed.
    if (soccerGachaSuccessCount < 1) {
      // 失敗多数
      Debug.Log("all failure");
      int gachaTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
      TicketCountText.text = "x  " + gachaTicketCount.ToString();
      totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
      staminaObj.SetTotalExp(totalExp);
      HomeButton.gameObject.SetActive(true);
      RetryButton.gameObject.SetActive(true);
      RetryTenButton.gameObject.SetActive(true);

    } else {
      // ガチャ実行
      StartCoroutine(TenGachaResult());
    }
  }

  /// <summary>
  /// 10連ガチャ結果を表示
  /// </summary>
  /// <returns></returns>
  IEnumerator TenGachaResult() {
    yield return new WaitForSeconds(1.0f);
    // The prize starts at zero scale on the keeper and grows from there in _setGachaResult.
    gachaResult.transform.position = keeper.gameObject.transform.position;
    gachaResult.transform.localScale = new Vector3(0, 0, 0);
    gachaResult.SetActive(true);
    _setGachaResult(true);
  }

  /// <summary>
  /// 結果を消す
  /// </summary>
  /// <returns></returns>
	IEnumerator RemoveResultText () {
    yield return new WaitForSeconds(1.0f);
    resultText.text = string.Empty;

    // Only a save ends the round here; after a goal the buttons come from the prize reveal
    // instead.
    if (gameStatus == GameStatus.keep) {
      int gachaTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
      TicketCountText.text = "x  " + gachaTicketCount.ToString();
      totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
      staminaObj.SetTotalExp(totalExp);
      HomeButton.gameObject.SetActive(true);
      RetryButton.gameObject.SetActive(true);
      RetryTenButton.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// ガチャの結果
  /// </summary>
  /// <returns></returns>
	IEnumerator GetGachaResult () {
    // The two-second delay lets the goal play out before the ball and keepers are hidden.
    yield return new WaitForSeconds(2.0f);
    soccerBall.SetActive(false);
    rightKeeper.SetActive(false);
    leftKeeper.SetActive(false);
    // The ball's position is still readable while it is inactive, so the prize appears where the
    // ball stopped.
    gachaResult.transform.position = soccerBall.transform.position;
    gachaResult.SetActive(true);

    // mission
    if (PlayerPrefs.GetInt(Constants.missionSoccerSuccess, 0) != 1) {
      // The soccer mission flag is written once, on the first goal that reaches this reveal; later
      // goals find it already set.
      PlayerPrefs.SetInt(Constants.missionSoccerSuccess, 1);
    }
    // mission
    _setGachaResult();
  }

  /// <summary>
  /// ガチャ結果を表示
  /// </summary>
  /// <param name="isTenGacha"></param>
    void _setGachaResult (bool isTenGacha = false) {
    // In ten-kick mode this method calls itself once per prize: soccerTenGachaResultCount counts
    // reveals, and the series ends when it reaches the number of goals.
    if (isTenGacha) {
      if (soccerTenGachaResultCount >= soccerGachaSuccessCount) {
        int gachaTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
        TicketCountText.text = "x  " + gachaTicketCount.ToString();
        totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
        staminaObj.SetTotalExp(totalExp);
        HomeButton.gameObject.SetActive(true);
        RetryButton.gameObject.SetActive(true);
        RetryTenButton.gameObject.SetActive(true);
        return;
      } else {
        soccerTenGachaResultCount++;
      }
    }

    int gachaEffectType = 1;
    int gachaResultRandomNum = Random.Range(1, 101);
    Debug.Log("Gacha result : " + gachaResultRandomNum);
    // Of the 100 possible rolls, the 50 even ones and odd 81 to 99 give type 1 (60%), odd 1 to 49
    // give type 2 (25%) and odd 51 to 79 give type 3 (15%); only types 2 and 3 recolour the lower
    // curtain.
    if ((gachaResultRandomNum % 2 == 0) || (gachaResultRandomNum > 80)) {
      gachaEffectType = 1;
    } else if (gachaResultRandomNum < 50) {
      gachaEffectType = 2;
      gachaResultBottom.GetComponent<Image>().color = new Color(0.72156864f, 0.64705884f, 0.64705884f);
    } else {
      gachaEffectType = 3;
      gachaResultBottom.GetComponent<Image>().color = new Color(0.9137255f, 0.84705883f, 0f);
    }
    Sprite itemSprite = SingletonMonoBehaviour<GachaItemManager>.Instance.SetGachaResult(gachaEffectType);
    gachaResultObj.GetComponent<Image>().sprite = itemSprite;
    // From the second prize of a series on, the effect shows at once and the shake and curtain
    // sequence is skipped.
    if (isTenGacha && soccerTenGachaResultCount > 1) {
      _setEffect(gachaEffectType);
    }

    // The target is always twice the scale saved in Start, so repeated reveals do not keep
    // growing.
    Vector3 targetScale = gachaResultScale * 2;
    gachaResultRect.DOScale(targetScale, 2.0f);
    // Example with 3 goals: the first reveal runs the shake and curtains and then calls this
    // method for the second prize, whose end calls it for the third; the third's end shows the
    // buttons because 3 reaches the goal count.
    gachaResultRect.DOLocalMove(Vector3.zero, 2.0f).OnComplete(() => {
      if (isTenGacha && soccerTenGachaResultCount > 1) {
        Debug.Log("gacha result : " + soccerTenGachaResultCount);
        if (soccerTenGachaResultCount >= soccerGachaSuccessCount) {
          int gachaTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
          TicketCountText.text = "x  " + gachaTicketCount.ToString();
          totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
          staminaObj.SetTotalExp(totalExp);
          HomeButton.gameObject.SetActive(true);
          RetryButton.gameObject.SetActive(true);
          RetryTenButton.gameObject.SetActive(true);
          return;
        }

        _setGachaResult(true);
      } else {
        // A single draw, or the first prize of a series, shakes for two seconds, shows its effect,
        // then slides the two curtains apart over five seconds.
        gachaResultRect.DOShakePosition(2.0f, 1.0f, 10).OnComplete(() => {
          _setEffect(gachaEffectType);
          transform.localPosition = Vector3.zero;
          gachaResultTopRect.DOLocalMoveY(getScreenTopLeft().y, 5.0f);
          gachaResultBottomRect.DOLocalMoveY(getScreenBottomRight().y, 5.0f).OnComplete(() => {
            // After the first reveal of a series, this call starts the second prize; a single draw
            // ends with refreshed balances and the end buttons.
            if (isTenGacha) {
              Debug.Log("gacha result 1");
              _setGachaResult(true);
            } else {
              int gachaTicketCount = PlayerPrefs.GetInt(Constants.gachaFreeTicketCount, 0);
              TicketCountText.text = "x  " + gachaTicketCount.ToString();
              totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
              staminaObj.SetTotalExp(totalExp);
              HomeButton.gameObject.SetActive(true);
              RetryButton.gameObject.SetActive(true);
              RetryTenButton.gameObject.SetActive(true);
            }
          });
        });
      }
    });
	}

  /// <summary>
  /// ガチャエフェクトを表示
  /// </summary>
  /// <param name="type"></param>
  void _setEffect(int type) {
    // For types 1 to 3 exactly one of the three effects is left active; any other value changes
    // none of them.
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

  private Vector3 getScreenTopLeft() {
    // Screen point (0, 0) is the bottom-left corner; negating its world y gives the top edge's y
    // when the view is centred on y = 0, with x unchanged.
    Vector3 screenPos = mainCamera.ScreenToWorldPoint(Vector3.zero);
    screenPos.Scale(new Vector3(1, -1, 1));
    return screenPos;
  }

  private Vector3 getScreenBottomRight() {
    // The top-right screen corner, mirrored the same way, gives the bottom edge's y.
    Vector3 screenPos = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
    screenPos.Scale(new Vector3(1, -1, 1));
    return screenPos;
  }
}
