/*
 * Runs one curling event of three throws. It lays out placed own and enemy stones from a randomly
 * built table of layouts, lets the player drag the thrown stone before release, launches it with a
 * physics force, and ends the throw when the body sleeps or leaves the vertical band. Start builds
 * the layouts, reads the pass, best and decathlon totals, sizes the target and throw line from the
 * camera's world bounds, and opens the how-to-play canvas. Scoring sorts every stone by Manhattan
 * distance to the target, counts the leading run of one team and animates the points. It then
 * either restarts through RestartGame, which increments playCount and loads the next layout, or,
 * after the third throw, settles best score, experience, ranking and pass or fail through
 * StageController. The curlingStatus field gates Update and the drag handlers, so the steps rely
 * on the order GameStart, drag, ThrowCurling, then end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class CurlingController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    /// <summary>
    /// Gates Update and the drag handlers. None, ready and end make Update idle, start makes the
    /// stone follow the drag point, and any other value is treated as a stone in motion. Of the
    /// moving values, only sweeping1 is assigned here, by ThrowCurling.
    /// </summary>
    private enum CurlingStatus
    {
        none, ready, start, sweeping1, sweeping2, sweeping3, sweeping4, release, end
    };

    /// <summary>
    /// Background audio handed to AudioPlay in Start.
    /// </summary>
    public AudioClip clip;
    public GameObject moveCamera;
    public GameObject viewCamera;
    /// <summary>
    /// Floor pieces whose hit flags RestartGame clears before each new throw.
    /// </summary>
    public CurlingFloor floor2;
    public CurlingFloor floor3;
    public CurlingFloor floor4;
    public CurlingFloor floor5;
    public StageController StageController;
    public CurlingStartThrow startThrow;

    public float power;
    public GameObject curling;

    public GameObject startLine;
    public GameObject throwLine;

    public GameObject targetObj;
    /// <summary>
    /// Parent whose children named CurlingOwnN and CurlingEnemyN are the placed stones.
    /// _setCurlingPosition hides all of them and reactivates only those the current layout uses.
    /// </summary>
    public GameObject enemyCurlingList;

    /// <summary>
    /// Placed stones for the current layout, indexed by their number minus one. Both arrays are
    /// sized to the child count of enemyCurlingList, so unused slots stay null and scoring skips
    /// them.
    /// </summary>
    private GameObject[] ownCurlingObjList;
    private GameObject[] enemyCurlingObjList;
    private Vector2[] ownCurlingPosList;
    private Vector2[] enemyCurlingPosList;

    public Text pointText;
    public Text pointBigText;
    /// <summary>
    /// Points of the current throw only, reset by RestartGame. totalPoint is the sum carried across
    /// the three throws and is written through Number.
    /// </summary>
    private int onceTotalPoint;
    private int totalPoint;

    public Canvas ButtonCanvas;
    public Button ViewButon;
    public Button backButton;
    private GameObject itemCanvas;

    public Text passTimeText;
    public Text bestTimeText;
    public Text totalPointTitleText;
    public Text totalPointText;
    public Text totalBestPointTitleText;
    public Text totalBestPointText;

    public Text bestScoreUpdateText;

    /// <summary>
    /// Layouts keyed 1 to 9, three per difficulty and one per throw. Each maps a local position to
    /// 1 for an own stone or 2 for an enemy stone.
    /// </summary>
    private Dictionary<int, Dictionary<Vector3, int>> curlingList = new Dictionary<int, Dictionary<Vector3, int>>();

    /// <summary>
    /// These start empty and are filled once by _setStageCurlingModify. Dictionary.Add throws on a
    /// duplicate key, so each may be filled only once per scene, and the same holds for the keys of
    /// curlingList.
    /// </summary>
    private Dictionary<Vector3, int> curling1 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling2 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling3 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling4 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling5 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling6 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling7 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling8 = new Dictionary<Vector3, int>()
    {

    };

    private Dictionary<Vector3, int> curling9 = new Dictionary<Vector3, int>()
    {

    };

    private Camera mainCamera;
    private float verticalLimitMin;
    private float verticalLimitMax;
    private float horizontalMin;
    private float horizontalMax;
    private Rigidbody2D rgbd;
    /// <summary>
    /// World point under the pointer during a drag. Update eases the stone toward it while the
    /// status is start.
    /// </summary>
    private Vector3 localPos;
    /// <summary>
    /// Read only by GetNearestStone, to add a two-second pause; RestartGame clears it.
    /// </summary>
    private bool isEnd;

    /// <summary>
    /// Team that owns the stone nearest the target in the current scoring pass: 0 for none yet, 1
    /// for the player's team, 2 for the enemy. RestartGame resets it to 0.
    /// </summary>
    private int winner;

    /// <summary>
    /// Throw number from 1 to 3. It picks the layout and the result row, and decides whether
    /// scoring restarts or ends the event.
    /// </summary>
    private int playCount;

    public Text firstResultText;
    public Text secondResultText;
    public Text thirdResultText;
    public Text fourthResultText;
    public Text fifthResultText;

    /// <summary>
    /// Shows the running total; the Number setter writes it.
    /// </summary>
    public Text ScoreText;

    private int curlingBestPoint;

    private CurlingStatus curlingStatus;

    private Vector2 startPos;
    private Vector2[] enemyStartPosList;
    private Vector2 startLinePos;
    private Vector2 throwLineStartPos;

    private float powerUpX;
    private float powerUpY;


    /// <summary>
    /// Shared sequence to which _moveCamera appends its wait, camera hold and closing animation.
    /// </summary>
    private Sequence mySequence;

    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;

    private bool isBestUpdate;
    private bool isDecathlonBestUpdate;
    private int resultPoint;

    /// <summary>
    /// Set by RestartGame for about one throw in nine, and never for the first throw. It doubles
    /// the thrown stone's points.
    /// </summary>
    private bool isSpecialCurling;

    /// <summary>
    /// Becomes true once rotation is frozen after the stone slows, so the freeze is applied once
    /// per throw. _setCurlingPosition clears it.
    /// </summary>
    private bool rotateStop;

    void Awake()
    {
        // append ui items
        GameObject itemPrefab = ResourceCache.Load("Common/ItemCanvas");
        // Created hidden, so OpenItemCanvas only has to show it.
        itemCanvas = Instantiate(itemPrefab, Vector2.zero, Quaternion.identity);
        itemCanvas.SetActive(false);
    }

    // button method on curling scene
    public void OpenItemCanvas() {
        itemCanvas.SetActive(true);
    }
    void Start()
    {
        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
        // The layout table must exist before _setCurlingPosition reads curlingList. rgbd must also
        // be fetched before that call, because _setCurlingPosition sets its drag and constraints.
        _setStageCurlingModify();
        // Remembered so RestartGame can put the stone back at its throwing spot.
        startPos = this.transform.localPosition;
        rgbd = GetComponent<Rigidbody2D>();

        playCount = 1;
        _setCurlingPosition();
        curlingStatus = CurlingStatus.none;
        AllGameDifinition.setCurlingInfo();
        _setDefaultUi();
        _getPassTime();
        _getBestScore();
        _getTotalPoint();

        GameObject camera = GameObject.Find("Main Camera");
        mainCamera = camera.GetComponent<Camera>();

        // The screen helpers negate y. The bottom-right corner therefore gives the lower limit and
        // the top-left corner the upper limit of the band the stone may travel in; leaving the
        // band ends the throw in Update.
        verticalLimitMin = getScreenBottomRight().y;
        verticalLimitMax = getScreenTopLeft().y;

        horizontalMin = getScreenTopLeft().x;
        horizontalMax = getScreenBottomRight().x;

        // The target is a square whose side equals the visible world height.
        targetObj.GetComponent<RectTransform>().sizeDelta = new Vector2(verticalLimitMax - verticalLimitMin, verticalLimitMax - verticalLimitMin);

        // The throw line spans half the visible width and is centred at a quarter width plus 5
        // along x. For example, a view 20 units wide gives a 10-unit line centred at x = 10.
        float halfWidth = (getScreenBottomRight().x - getScreenTopLeft().x) / 2;
        throwLine.GetComponent<RectTransform>().position = new Vector3((halfWidth / 2) + 5, throwLine.transform.position.y, 1);
        throwLine.GetComponent<RectTransform>().sizeDelta = new Vector2(halfWidth, 6);

        mySequence = DOTween.Sequence();

        // Pins the description canvas to a 1920 by 1080 rect centred at (960, 540) at unit scale.
        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // On the first visit the skip toggle is hidden and the shown flag is stored, so only later
        // visits offer skipping.
        if(PlayerPrefs.GetInt(Constants.howToPlayShownCurling, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownCurling, 1);
        } else {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        DescriptionCanvas.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Idle states: nothing moves by physics or by drag.
        if (curlingStatus == CurlingStatus.none || curlingStatus == CurlingStatus.ready || curlingStatus == CurlingStatus.end)
        {
            return;
        }

        if (curlingStatus == CurlingStatus.start)
        {
            // While dragging, the stone eases toward the pointer. Each frame closes about 2 ×
            // deltaTime of the remaining gap, for example about 3 percent of it at 60 fps.
            transform.position = Vector2.Lerp(transform.position, localPos, Time.deltaTime * 2);
            return;
        }

        float y = this.transform.localPosition.y;

        // Leaving the vertical band counts as a finished throw with no scoring. The stone is
        // stopped, and the event either ends or restarts without calling _judgePoint.
        if (y <= verticalLimitMin || y >= verticalLimitMax)
        {
            curlingStatus = CurlingStatus.none;
            rgbd.velocity = Vector2.zero;

            if(playCount >= 3) {
                Debug.Log("next stage?");
                curlingStatus = CurlingStatus.end;
                _judgeNextStage();
            } else {
                Debug.Log("restart game");
                StartCoroutine(RestartGame());
            }

            return;
        }

        // Rotation is frozen once both velocity components are below 0.01. A negative component
        // also passes this test.
        if(!rotateStop && curlingStatus != CurlingStatus.end) {
            if(rgbd.velocity.x < 0.01f) {
                if(rgbd.velocity.y < 0.01f) {
                    rgbd.constraints = RigidbodyConstraints2D.FreezeRotation;
                    rotateStop = true;
                }
            }
        }

        // A sleeping body is the normal end of a throw. Switching to end first stops this block
        // from scoring again on later frames.
        if (curlingStatus != CurlingStatus.end && rgbd.IsSleeping())
        {
            rgbd.velocity = Vector2.zero;

            Debug.Log("end : " + this.transform.localPosition + " : " + rgbd.velocity.x + " : " + rgbd.velocity.y);
            curlingStatus = CurlingStatus.end;
            _judgePoint();
        }
    }

    /// <summary>
    /// Resets the lines, score label and buttons to the pre-throw state. The buttons stay hidden
    /// until the description closes.
    /// </summary>
    private void _setDefaultUi() {
        startLine.SetActive(true);
        throwLine.SetActive(true);
        bestScoreUpdateText.gameObject.SetActive(false);
        ScoreText.text = "-";
        ButtonCanvas.gameObject.SetActive(false);
        ViewButon.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
    }

    private void _getPassTime() {
        passTimeText.text = AllGameDifinition.curlingPassPoint + " P";
    }

    /// <summary>
    /// Loads the stored best into the field and the label, or 0 when none is stored.
    /// </summary>
    private void _getBestScore() {
        curlingBestPoint = PlayerPrefs.GetInt(Constants.curlingBestScoreKey, 0);
        bestTimeText.text = curlingBestPoint + " P";
    }

    /// <summary>
    /// In decathlon mode, shows the running total and the stored best for a playlist of 3, 5 or 12
    /// events; any other length shows 0. Outside decathlon mode, hides all four total labels.
    /// </summary>
    private void _getTotalPoint() {
        if(AllGameDifinition.isDecathlon) {
            totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
            int totalBestPointNum = 0;
            // three
            if(AllGameDifinition.playListCount == 3) {
                totalBestPointNum = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            // five
            } else if(AllGameDifinition.playListCount == 5) {
                totalBestPointNum = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            // decathlon
            } else if(AllGameDifinition.playListCount == 12) {
                totalBestPointNum = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            totalBestPointText.text = totalBestPointNum.ToString() + " P";
        } else {
            totalPointTitleText.gameObject.SetActive(false);
            totalPointText.gameObject.SetActive(false);
            totalBestPointTitleText.gameObject.SetActive(false);
            totalBestPointText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Arms a throw. The ready status lets OnBeginDrag start a drag, startThrow is told the game
    /// has started, and the view button becomes usable. RestartGame calls this again for throws 2
    /// and 3.
    /// </summary>
    public void GameStart()
    {
        curlingStatus = CurlingStatus.ready;
        startThrow.SetGameStartFlag(true);
        ButtonCanvas.gameObject.SetActive(false);

        ViewButon.interactable = true;
    }

    /// <summary>
    /// Sweep power from the player status, raised by the active item. Type 5 multiplies it by 1.3
    /// and type 6 by 1.5, so 10 becomes 13 or 15.
    /// </summary>
    public float GetCurlingBasePower() {
        float power = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetCurlingSweepPower();
        Debug.Log("val : " + power);

        if(AllGameDifinition.gameItemType == 5) {
            power *= 1.3f;
        } else if(AllGameDifinition.gameItemType == 6) {
            power *= 1.5f;
        }
        Debug.Log("val2 : " + power);
        return power;
    }

    private void _setStageCurling()
    {
        curling1.Add(new Vector3(4.37f, -0.82f, 0), 1);
        curling1.Add(new Vector3(1.90f, -0.29f, 0), 1);
        curling1.Add(new Vector3(4.83f, 0.54f, 0), 1);
        curling1.Add(new Vector3(-0.04f, -1.58f, 0), 2);
        curling1.Add(new Vector3(1.27f, -1.76f, 0), 2);
        curling1.Add(new Vector3(7.75f, -3.59f, 0), 2);
        curling1.Add(new Vector3(5.43f, 1.83f, 0), 2);
        curlingList.Add(1, curling1);

        curling2.Add(new Vector3(-2.51f, -1.40f, 0), 1);
        curling2.Add(new Vector3(2.11f, 0.55f, 0), 1);
        curling2.Add(new Vector3(4.83f, 0.54f, 0), 1);
        curling2.Add(new Vector3(-0.86f, -0.58f, 0), 2);
        curling2.Add(new Vector3(0.45f, -0.76f, 0), 2);
        curling2.Add(new Vector3(7.75f, -3.59f, 0), 2);
        curling2.Add(new Vector3(6.18f, 0.68f, 0), 2);
        curlingList.Add(2, curling2);

        curling3.Add(new Vector3(2.86f, 0.77f, 0), 1);
        curling3.Add(new Vector3(2.87f, -0.7f, 0), 1);
        curling3.Add(new Vector3(3.76f, 0.05f, 0), 1);
        curling3.Add(new Vector3(2.68f, 2.04f, 0), 2);
        curling3.Add(new Vector3(7.13f, 0.09f, 0), 2);
        curling3.Add(new Vector3(3.04f, -2.05f, 0), 2);
        curling3.Add(new Vector3(4.92f, 0.08f, 0), 2);
        curlingList.Add(3, curling3);

        curling4.Add(new Vector3(6.16f, 1.36f, 0), 1);
        curling4.Add(new Vector3(5.33f, -1.13f, 0), 1);
        curling4.Add(new Vector3(3.3f, -0.49f, 0), 1);
        curling4.Add(new Vector3(6.49f, -0.01f, 0), 2);
        curling4.Add(new Vector3(2.32f, 0.74f, 0), 2);
        curling4.Add(new Vector3(4.64f, 1.31f, 0), 2);
        curling4.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        curlingList.Add(4, curling4);

        curling5.Add(new Vector3(3.16f, 1.84f, 0), 1);
        curling5.Add(new Vector3(1.29f, -1.48f, 0), 1);
        curling5.Add(new Vector3(5.42f, -1.10f, 0), 1);
        curling5.Add(new Vector3(4.53f, 1.32f, 0), 2);
        curling5.Add(new Vector3(1.82f, 1.31f, 0), 2);
        curling5.Add(new Vector3(5.59f, 0.15f, 0), 2);
        curling5.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        curlingList.Add(5, curling5);

        curling6.Add(new Vector3(3.16f, 1.84f, 0), 1);
        curling6.Add(new Vector3(1.29f, -1.48f, 0), 1);
        curling6.Add(new Vector3(5.42f, -1.10f, 0), 1);
        curling6.Add(new Vector3(4.53f, 1.32f, 0), 2);
        curling6.Add(new Vector3(2.29f, 0.71f, 0), 2);
        curling6.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        curling6.Add(new Vector3(4.83f, 0.01f, 0), 2);
        curlingList.Add(6, curling6);

        curling7.Add(new Vector3(3.16f, 1.84f, 0), 1);
        curling7.Add(new Vector3(1.12f, 0.58f, 0), 1);
        curling7.Add(new Vector3(5.42f, -1.10f, 0), 1);
        curling7.Add(new Vector3(4.53f, 1.32f, 0), 2);
        curling7.Add(new Vector3(2.79f, -0.13f, 0), 2);
        curling7.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        curling7.Add(new Vector3(4.83f, 0.01f, 0), 2);
        curlingList.Add(7, curling7);

        curling8.Add(new Vector3(3.16f, 1.84f, 0), 1);
        curling8.Add(new Vector3(1.29f, -1.48f, 0), 1);
        curling8.Add(new Vector3(5.42f, -1.10f, 0), 1);
        curling8.Add(new Vector3(3.14f, -0.24f, 0), 2);
        curling8.Add(new Vector3(2.29f, 0.71f, 0), 2);
        curling8.Add(new Vector3(4.04f, -1.37f, 0), 2);
        curling8.Add(new Vector3(4.83f, 0.01f, 0), 2);
        curlingList.Add(8, curling8);

        curling9.Add(new Vector3(2.15f, 1.95f, 0), 1);
        curling9.Add(new Vector3(1.29f, -1.82f, 0), 1);
        curling9.Add(new Vector3(5.59f, -0.03f, 0), 1);
        curling9.Add(new Vector3(2.87f, -0.34f, 0), 2);
        curling9.Add(new Vector3(0.5f, 0.02f, 0), 2);
        curling9.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        curling9.Add(new Vector3(4.36f, -0.14f, 0), 2);
        curlingList.Add(9, curling9);

    }


    /// <summary>
    /// Builds all nine layouts once. Keys 1, 4 and 7 pick one of three fixed sets. Key 2 uses a
    /// fixed set two times in three and a random one otherwise, keys 5 and 8 choose fixed or random
    /// with equal odds, and keys 3, 6 and 9 are always random. The centerCount passed drops from 2
    /// to 1 to 0 across the three groups, which shifts middle-cell stones from own to enemy.
    /// </summary>
    private void _setStageCurlingModify()
    {
        // Random.Range with ints excludes the upper bound, so this yields 1, 2 or 3.
        int randomPosition = Random.Range(1, 4);

        if (randomPosition == 1)
        {
          curling1.Add(new Vector3(4.37f, -0.82f, 0), 1);
          curling1.Add(new Vector3(1.90f, -0.29f, 0), 1);
          curling1.Add(new Vector3(4.83f, 0.54f, 0), 1);
          curling1.Add(new Vector3(-0.04f, -1.58f, 0), 2);
          curling1.Add(new Vector3(1.27f, -1.76f, 0), 2);
          curling1.Add(new Vector3(7.75f, -3.59f, 0), 2);
          curling1.Add(new Vector3(5.43f, 1.83f, 0), 2);
        } else if (randomPosition == 2) {
          curling1.Add(new Vector3(4.53f, -1.11f, 0), 1);
          curling1.Add(new Vector3(3.60f, 1.75f, 0), 1);
          curling1.Add(new Vector3(4.83f, 0.54f, 0), 1);
          curling1.Add(new Vector3(-0.04f, -1.58f, 0), 2);
          curling1.Add(new Vector3(1.27f, -1.76f, 0), 2);
          curling1.Add(new Vector3(7.75f, -3.59f, 0), 2);
          curling1.Add(new Vector3(6.01f, 0.77f, 0), 2);
        } else {
          curling1.Add(new Vector3(4.53f, -1.11f, 0), 1);
          curling1.Add(new Vector3(3.60f, 1.75f, 0), 1);
          curling1.Add(new Vector3(5.12f, 0.14f, 0), 1);
          curling1.Add(new Vector3(0.7f, 1.58f, 0), 2);
          curling1.Add(new Vector3(2.01f, 1.40f, 0), 2);
          curling1.Add(new Vector3(7.75f, -3.59f, 0), 2);
          curling1.Add(new Vector3(6.25f, 0.27f, 0), 2);
        }
        curlingList.Add(1, curling1);

        int randomPosition2 = Random.Range(1, 4);

        if(randomPosition2 != 1) {
            curling2.Add(new Vector3(-2.51f, -1.40f, 0), 1);
            curling2.Add(new Vector3(2.11f, 0.55f, 0), 1);
            curling2.Add(new Vector3(4.83f, 0.54f, 0), 1);
            curling2.Add(new Vector3(-0.86f, -0.58f, 0), 2);
            curling2.Add(new Vector3(0.45f, -0.76f, 0), 2);
            curling2.Add(new Vector3(7.75f, -3.59f, 0), 2);
            curling2.Add(new Vector3(6.18f, 0.68f, 0), 2);
        } else {
            curling2 = _setCurlingRandomPosition(curling2, 2);
        }

        curlingList.Add(2, curling2);

        curling3 = _setCurlingRandomPosition(curling3, 2);
        curlingList.Add(3, curling3);

        int randomPosition3 = Random.Range(1, 4);

        if(randomPosition3 == 1) {
          curling4.Add(new Vector3(6.16f, 1.36f, 0), 1);
          curling4.Add(new Vector3(5.33f, -1.13f, 0), 1);
          curling4.Add(new Vector3(3.30f, -0.49f, 0), 1);
          curling4.Add(new Vector3(6.49f, -0.01f, 0), 2);
          curling4.Add(new Vector3(2.32f, 0.74f, 0), 2);
          curling4.Add(new Vector3(4.64f, 1.31f, 0), 2);
          curling4.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        } else if(randomPosition3 == 2) {
          curling4.Add(new Vector3(6.16f, 1.36f, 0), 1);
          curling4.Add(new Vector3(4.53f, -1.34f, 0), 1);
          curling4.Add(new Vector3(3.30f, -0.49f, 0), 1);
          curling4.Add(new Vector3(6.28f, 0.28f, 0), 2);
          curling4.Add(new Vector3(2.32f, 0.74f, 0), 2);
          curling4.Add(new Vector3(4.45f, 2.11f, 0), 2);
          curling4.Add(new Vector3(2.36f, -1.75f, 0), 2);
        } else {
          curling4.Add(new Vector3(5.81f, -1.96f, 0), 1);
          curling4.Add(new Vector3(4.53f, -1.34f, 0), 1);
          curling4.Add(new Vector3(3.30f, -0.49f, 0), 1);
          curling4.Add(new Vector3(4.58f, 0.86f, 0), 2);
          curling4.Add(new Vector3(3.09f, 1.48f, 0), 2);
          curling4.Add(new Vector3(4.45f, 2.11f, 0), 2);
          curling4.Add(new Vector3(2.36f, -1.75f, 0), 2);
        }
        curlingList.Add(4, curling4);

        // Range(1, 3) yields only 1 or 2.
        int randomPosition4 = Random.Range(1, 3);

        if(randomPosition4 == 1) {
          curling5.Add(new Vector3(3.16f, 1.84f, 0), 1);
          curling5.Add(new Vector3(1.29f, -1.48f, 0), 1);
          curling5.Add(new Vector3(5.42f, -1.10f, 0), 1);
          curling5.Add(new Vector3(4.53f, 1.32f, 0), 2);
          curling5.Add(new Vector3(1.82f, 1.31f, 0), 2);
          curling5.Add(new Vector3(5.59f, 0.15f, 0), 2);
          curling5.Add(new Vector3(-0.03f, 1.49f, 0), 2);
        } else {
          curling5 = _setCurlingRandomPosition(curling5, 1);
        }
        curlingList.Add(5, curling5);

        curling6 = _setCurlingRandomPosition(curling6, 1);
        curlingList.Add(6, curling6);

        int randomPosition5 = Random.Range(1, 4);

        if(randomPosition5 == 1) {
          curling7.Add(new Vector3(3.16f, 1.84f, 0), 1);
          curling7.Add(new Vector3(1.12f, 0.58f, 0), 1);
          curling7.Add(new Vector3(5.42f, -1.10f, 0), 1);
          curling7.Add(new Vector3(4.53f, 1.32f, 0), 2);
          curling7.Add(new Vector3(2.79f, -0.13f, 0), 2);
          curling7.Add(new Vector3(-0.03f, 1.49f, 0), 2);
          curling7.Add(new Vector3(4.83f, 0.01f, 0), 2);
        } else if(randomPosition5 == 2) {
          curling7.Add(new Vector3(3.16f, 1.84f, 0), 1);
          curling7.Add(new Vector3(1.12f, 0.58f, 0), 1);
          curling7.Add(new Vector3(5.42f, -1.10f, 0), 1);
          curling7.Add(new Vector3(1.71f, -1.26f, 0), 2);
          curling7.Add(new Vector3(3.10f, -0.57f, 0), 2);
          curling7.Add(new Vector3(4.5f, 0.24f, 0), 2);
          curling7.Add(new Vector3(0.99f, 1.84f, 0), 2);
        } else {
          curling7.Add(new Vector3(3.62f, 1.52f, 0), 1);
          curling7.Add(new Vector3(0.27f, 0.94f, 0), 1);
          curling7.Add(new Vector3(4.50f, -1.10f, 0), 1);
          curling7.Add(new Vector3(1.95f, 1.00f, 0), 2);
          curling7.Add(new Vector3(3.08f, -0.96f, 0), 2);
          curling7.Add(new Vector3(0.72f, -1.17f, 0), 2);
          curling7.Add(new Vector3(4.5f, 0.24f, 0), 2);
        }
        curlingList.Add(7, curling7);

        int randomPosition6 = Random.Range(1, 3);

        if(randomPosition6 == 1) {
          curling8.Add(new Vector3(3.16f, 1.84f, 0), 1);
          curling8.Add(new Vector3(1.29f, -1.48f, 0), 1);
          curling8.Add(new Vector3(5.42f, -1.10f, 0), 1);
          curling8.Add(new Vector3(3.14f, -0.24f, 0), 2);
          curling8.Add(new Vector3(2.29f, 0.71f, 0), 2);
          curling8.Add(new Vector3(4.04f, -1.37f, 0), 2);
          curling8.Add(new Vector3(4.83f, 0.01f, 0), 2);
        } else {
          curling8 = _setCurlingRandomPosition(curling8, 0);
        }
        curlingList.Add(8, curling8);

        curling9 = _setCurlingRandomPosition(curling9, 0);
        curlingList.Add(9, curling9);
    }

    /// <summary>
    /// Adds seven stones to the given dictionary and returns that same dictionary. Entries 0 to 2
    /// are own stones (value 1) and entries 3 to 6 are enemy stones (value 2). Exactly three land
    /// in middle cells: the first centerCount own stones and the first 3 - centerCount enemy
    /// stones. For example, centerCount 2 puts own stones 0 and 1 and enemy stone 3 in the middle.
    /// The other four go to front or back cells at random, to front once all three back cells are
    /// used, and for enemy stones to back once all three front cells are used.
    /// </summary>
    private Dictionary<Vector3, int> _setCurlingRandomPosition(Dictionary<Vector3, int> curlingDictionary, int centerCount)
    {
        int[] beforeList = {
            1, 2, 3
        };

        int[] centerList = {
            4, 5, 6, 7, 8, 9
        };

        int[] backList = {
            10, 11, 12
        };

        // Ordering by fresh GUIDs shuffles each list, so cells are taken in random order and never
        // repeat within one layout.
        int[] beforeArray = beforeList.OrderBy(i => System.Guid.NewGuid()).ToArray();
        int[] centerArray = centerList.OrderBy(i => System.Guid.NewGuid()).ToArray();
        int[] backArray = backList.OrderBy(i => System.Guid.NewGuid()).ToArray();

        int beforeCount = 0;
        int usedCenterCount = 0;
        int backCount = 0;
        for (int i = 0; i < 7; i++)
        {
            if (i < 3)
            {
                if(i < centerCount) {
                    Debug.Log("center add count1 : " + usedCenterCount);
                    curlingDictionary.Add(_getCurlingPosition(centerArray[usedCenterCount]), 1);
                    usedCenterCount++;
                } else if (Random.Range(1, 3) == 1 && beforeCount <= 3 || backCount >= 3)
                {
                    Debug.Log("before add count1 : " + beforeCount);
                    curlingDictionary.Add(_getCurlingPosition(beforeArray[beforeCount]), 1);
                    beforeCount++;
                }
                else
                {
                    Debug.Log("back add count1 : " + backCount);
                    curlingDictionary.Add(_getCurlingPosition(backArray[backCount]), 1);
                    backCount++;
                }
            }
            else {
                // For enemy stones, which start at index 3, this test selects indexes 3 through 5
                // - centerCount. For example, centerCount 0 puts enemy stones 3, 4 and 5 in middle
                // cells.
                if(i < 6 - centerCount) {
                    Debug.Log("center add count : " + usedCenterCount);
                    curlingDictionary.Add(_getCurlingPosition(centerArray[usedCenterCount]), 2);
                    usedCenterCount++;
                }
                else if (Random.Range(1, 3) == 1 && beforeCount < 3 || backCount >= 3)
                {
                    Debug.Log("before add count : " + beforeCount);
                    curlingDictionary.Add(_getCurlingPosition(beforeArray[beforeCount]), 2);
                    beforeCount++;
                }
                else
                {
                    Debug.Log("back add count : " + backCount);
                    curlingDictionary.Add(_getCurlingPosition(backArray[backCount]), 2);
                    backCount++;
                }
            }
        }

        return curlingDictionary;
    }

    /// <summary>
    /// Maps a cell number to a random local point in a 4 by 3 grid. Cells 1-3, 4-6, 7-9 and 10-12
    /// are x columns ordered from lowest x to highest. Within each column the three cells are the
    /// upper, middle and lower y bands. Any other number returns the origin.
    /// </summary>
    private Vector3 _getCurlingPosition(int type)
    {
        switch(type)
        {
            case 1:
                return new Vector3(Random.Range(0.39f, 1.00f), Random.Range(1.46f, 2.86f));
            case 2:
                return new Vector3(Random.Range(0.39f, 1.00f), Random.Range(-1.00f, 0.36f));
            case 3:
                return new Vector3(Random.Range(0.39f, 1.00f), Random.Range(-2.12f, -2.86f));
            case 4:
                return new Vector3(Random.Range(1.49f, 3.23f), Random.Range(1.46f, 2.86f));
            case 5:
                return new Vector3(Random.Range(1.49f, 3.23f), Random.Range(-1.00f, 0.36f));
            case 6:
                return new Vector3(Random.Range(1.49f, 3.23f), Random.Range(-2.12f, -2.86f));
            case 7:
                return new Vector3(Random.Range(4.33f, 5.18f), Random.Range(1.46f, 2.86f));
            case 8:
                return new Vector3(Random.Range(4.33f, 5.18f), Random.Range(-1.00f, 0.36f));
            case 9:
                return new Vector3(Random.Range(4.33f, 5.18f), Random.Range(-2.12f, -2.86f));
            case 10:
                return new Vector3(Random.Range(6.26f, 6.47f), Random.Range(1.46f, 2.86f));
            case 11:
                return new Vector3(Random.Range(6.26f, 6.47f), Random.Range(-1.00f, 0.36f));
            case 12:
                return new Vector3(Random.Range(6.26f, 6.47f), Random.Range(-2.12f, -2.86f));

            default:
                return new Vector3(0, 0);
        }
    }

    /// <summary>
    /// Resets the thrown stone's physics and places the layout for the current throw. Difficulty 0,
    /// 1 or 2 offsets the key by 0, 3 or 6, so difficulty 1 on throw 2 reads layout 5. Entries
    /// valued 1 go to CurlingOwn1, CurlingOwn2 and so on, and entries valued 2 to CurlingEnemy1 and
    /// on, in enumeration order. A name with no matching child leaves its slot null.
    /// </summary>
    private void _setCurlingPosition()
    {
        // Restores the drag that OnDrag zeroes and unfreezes rotation for the next throw.
        rgbd.drag = 0.05f;
        rotateStop = false;
        rgbd.constraints = RigidbodyConstraints2D.None;

        foreach (Transform item in enemyCurlingList.transform) 
        {
            item.gameObject.SetActive(false);
        }

        ownCurlingObjList = new GameObject[enemyCurlingList.transform.childCount];
        enemyCurlingObjList = new GameObject[enemyCurlingList.transform.childCount];

        int ownCount = 1;
        int enemyCount = 1;

        int curlingListKey = playCount;
        if(AllGameDifinition.difficulty == 1) {
            curlingListKey = playCount + 3;
        } else if (AllGameDifinition.difficulty == 2) {
            curlingListKey = playCount + 6;
        }

        Debug.Log("curlingListKey : " + curlingListKey);
        foreach(var curlingEntry in curlingList[curlingListKey])
        {
            string curlingName = string.Empty;

            if(curlingEntry.Value == 1)
            {
                curlingName = "CurlingOwn" + ownCount;

                foreach (Transform item in enemyCurlingList.transform) 
                {
                    if(item.name == curlingName)
                    {
                        ownCurlingObjList[ownCount - 1] = item.gameObject;
                        item.localPosition = curlingEntry.Key;
                        item.gameObject.SetActive(true);
                        break;
                    }
                }

                ownCount++;
            }
            else if(curlingEntry.Value == 2)
            {
                curlingName = "CurlingEnemy" + enemyCount;

                foreach (Transform item in enemyCurlingList.transform) 
                {
                    if(item.name == curlingName)
                    {
                        enemyCurlingObjList[enemyCount - 1] = item.gameObject;
                        item.localPosition = curlingEntry.Key;
                        item.gameObject.SetActive(true);
                        break;
                    }
                }

                enemyCount++;
            }
        }
    }

    /// <summary>
    /// Reopens the how-to-play canvas and runs its tutorial. On mySequence it then waits 2 s and
    /// holds the camera at (0, 0, -10) for 30 s through a move to the position just set. Finally it
    /// shrinks the description parts over 1 s, hides the canvas when the image shrink ends, and
    /// shows ButtonCanvas.
    /// </summary>
    private void _moveCamera() {
        GameObject camera = GameObject.Find("Main Camera");

        if(PlayerPrefs.GetInt(Constants.howToPlayShownCurling, 0) == 0)
        {
            DescriptionSkipToggle.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.howToPlayShownCurling, 1);
        } else {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

        DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        DescriptionCanvas.gameObject.SetActive(true);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<CurlingHowToPlay>().StartHowToPlay();

        camera.transform.position = new Vector3(0f, 0, -10);
        mySequence
            .AppendInterval(2f)
            .Append(camera.transform.DOMove(new Vector3(0f, 0, -10), 30.0f)
            .OnComplete(() => {
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete(() => {
                DescriptionCanvas.gameObject.SetActive(false);
                Debug.Log("on complete 2");
            });
            
            ButtonCanvas.gameObject.SetActive(true);
        }));
        return;
    }

    /// <summary>
    /// Coroutine that waits 2 s, then slides the camera to (0, 0, -10) over 5 s. It then runs the
    /// same shrink-and-hide of the description and shows the view button disabled, with the back
    /// button hidden, until GameStart enables it.
    /// </summary>
    IEnumerator moveCameraToStart()
    {
        GameObject camera = GameObject.Find("Main Camera");
        yield return new WaitForSeconds(2.0f);
        camera.transform.DOMove(new Vector3(0f, 0, -10), 5.0f).OnComplete(() => {
            Debug.Log("on complete");
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete(() => {
                DescriptionCanvas.gameObject.SetActive(false);
                Debug.Log("on complete 2");
            });
            
            ButtonCanvas.gameObject.SetActive(true);
            ViewButon.interactable = false;
            ViewButon.gameObject.SetActive(true);
            backButton.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Acts only when the skip toggle is on. It closes the description and its tutorial at once and
    /// resets the toggle for next time. It then places the camera at (5, 0, -10), the view
    /// RestartGame also uses, and shows the buttons with the view button disabled until GameStart.
    /// </summary>
    public void SkipDescription() {
        if(!DescriptionSkipToggle.isOn) {
            return;
        }

        DescriptionCanvas.gameObject.SetActive(false);
        DescriptionCanvas.transform.Find("GameObject").GetComponent<CurlingHowToPlay>().EndDescription();
        DescriptionSkipToggle.isOn = false;

        GameObject camera = GameObject.Find("Main Camera");
        camera.transform.position = new Vector3(5f, 0, -10);

        ButtonCanvas.gameObject.SetActive(true);
        
        ViewButon.interactable = false;
        ViewButon.gameObject.SetActive(true);
        backButton.gameObject.SetActive(false);
    }

    public void OpenDescription() {
        DescriptionCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends the camera to the target and swaps the view button for the back button.
    /// BackToStartField reverses both.
    /// </summary>
    public void ViewTarget() {
        moveCamera.GetComponent<CurlingCamera>().ViewTarget();
        ViewButon.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);
    }

    public void BackToStartField() {
        moveCamera.GetComponent<CurlingCamera>().BackToStart();
        ViewButon.gameObject.SetActive(true);
        backButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Launches the stone. The status moves to sweeping1 so Update starts watching for bounds and
    /// sleep. The positions of both lines are saved for RestartGame, the camera starts following,
    /// and the stone is set 2 units left of the visible left edge before the force is applied.
    /// </summary>
    public void ThrowCurling(float power, float direction) {
        curlingStatus = CurlingStatus.sweeping1;
        Debug.Log("ThrowCurling power : " + power);
        power *= 8f;

        ViewButon.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);

        startLine.SetActive(false);
        throwLine.SetActive(false);

        startLinePos = startLine.transform.localPosition;
        throwLineStartPos = throwLine.transform.localPosition;
        moveCamera.GetComponent<CurlingCamera>().setMovingFlag(true);

        this.transform.localScale = new Vector3(1, 1, 0);
        this.transform.localPosition = new Vector2((getScreenTopLeft().x - 2f), transform.localPosition.y);

        // The force is power × 8 split by the angle in degrees. Power 10 at 0 degrees gives (80,
        // 0); at 30 degrees it gives about (69.3, 40).
        Vector2 forceVector;
        forceVector.x = Mathf.Cos(Mathf.Deg2Rad * direction) * power;
        forceVector.y = Mathf.Sin(Mathf.Deg2Rad * direction) * power;
        rgbd.AddForce(forceVector);

        // While moving, the stone is drawn at 1 by 1 with a collider radius of 0.5. RestartGame
        // restores 1.5 and 0.75.
        GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
        GetComponent<CircleCollider2D>().radius = 0.5f;
    }

    public void RemoveViewCamera()
    {
        viewCamera.SetActive(false);
    }

    public void StopCamera()
    {
        moveCamera.GetComponent<CurlingCamera>().setMovingFlag(false);
    }

    /// <summary>
    /// Ends the current throw from outside and scores it where the stone lies. Setting end first
    /// keeps Update from scoring it a second time.
    /// </summary>
    public void GameFinish()
    {
        curlingStatus = CurlingStatus.end;
        _judgePoint();
    }

    /// <summary>
    /// Sweeping push: adds a force of the given size along +x on top of the current motion.
    /// SpeedUpY does the same along +y.
    /// </summary>
    public void SpeedUpX(float sweepPowerX)
    {
        rgbd.AddForce(Vector2.right * sweepPowerX);
    }

    public void SpeedUpY(float sweepPowerY)
    {
        rgbd.AddForce(Vector2.up * sweepPowerY);
    }

    public void HitFloor(float frictionValue)
    {
    }

    public void OnBeginDrag(PointerEventData e)
    {
        // A drag can begin only while a throw is armed (ready) or already being dragged.
        if (curlingStatus == CurlingStatus.ready || curlingStatus == CurlingStatus.start)
        {
            curlingStatus = CurlingStatus.start;
            startThrow.SetMovingFlag(true);
        }
    }

    // オブジェクトをドラッグ中に呼ばれる
    public void OnDrag(PointerEventData e)
    {
        if (curlingStatus != CurlingStatus.start)
        {
            return;
        }
        
        // ドラッグ中に操作するのでrgbdも0にしておく
        rgbd.drag = 0;

        // Converts the pointer to a world point on the stone's rect plane. Update reads localPos
        // on later frames.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), e.position, Camera.main, out localPos);
    }

    // オブジェクトをドロップしたときに呼ばれる
    public void OnEndDrag(PointerEventData e)
    {
        // Releasing the drag returns to ready without throwing; the throw itself comes through
        // ThrowCurling.
        if (curlingStatus == CurlingStatus.start)
        {
            curlingStatus = CurlingStatus.ready;
            startThrow.SetMovingFlag(false);
        }
    }

    private void _judgePoint()
    {
        // Collects every stone with its Manhattan distance, |dx| + |dy|, to the target and passes
        // them to GetNearestStone sorted nearest first. The thrown stone is measured by its local
        // position and the placed stones by their world position, both against the target's local
        // position. For example, a stone at (3, 1) with the target at (5, 0) has distance 2 + 1 =
        // 3.
        Dictionary<GameObject, float> distanceDict = new Dictionary<GameObject, float>();

        float targetPointX = targetObj.transform.localPosition.x;
        float targetPointY = targetObj.transform.localPosition.y;

        // own calc
        float ownDistance = System.Math.Abs(this.transform.localPosition.x - targetPointX) + System.Math.Abs(this.transform.localPosition.y - targetPointY);
        distanceDict.Add(this.gameObject, ownDistance);

        foreach (var item in ownCurlingObjList)
        {
            if (item != null)
            {
                float distance = System.Math.Abs(item.transform.position.x - targetPointX) + System.Math.Abs(item.transform.position.y - targetPointY);
                distanceDict.Add(item, distance);
            }
        }

        foreach (var item in enemyCurlingObjList)
        {
            if (item != null)
            {
                float distance = System.Math.Abs(item.transform.position.x - targetPointX) + System.Math.Abs(item.transform.position.y - targetPointY);
                distanceDict.Add(item, distance);
            }
        }

        var sorted = distanceDict.OrderBy(x => x.Value);

        foreach (var item in sorted)
        {
            Debug.Log(item.Key.name + " : " + item.Value);
        }

        StartCoroutine(GetNearestStone(sorted));
    }

    /// <summary>
    /// Walks the stones nearest first. The first stone's team sets winner, each following stone of
    /// that team also scores, and the walk stops at the first stone of the other team, so only the
    /// unbroken leading run counts. Own stones, thrown or placed, earn (10 - distance) × 30
    /// truncated to an int, so distance 2.5 gives 225 and a distance above 10 gives a negative
    /// value. Enemy stones earn 0. The loop bound is one more than the larger stone array.
    /// </summary>
    IEnumerator GetNearestStone(IOrderedEnumerable<KeyValuePair<GameObject, float>> sorted)
    {
        KeyValuePair<GameObject, float> nearObj;

        for (int i = 0; i < (((1 + ownCurlingObjList.Length)) > 1 + enemyCurlingObjList.Length ? 1 + ownCurlingObjList.Length : 1 + enemyCurlingObjList.Length); i++)
        {
            nearObj = sorted.ElementAt(i);

            if (nearObj.Key != null)
            {
                Debug.Log("name : " + nearObj.Key.name);

                // The thrown stone is matched by its exact name. Placed stones are matched by
                // their first ten characters, which tell CurlingOwn from CurlingEne.
                if (nearObj.Key.name == "Curling")
                {
                    // Blinks the stone: the 0.2 s fade restarts four times.
                    nearObj.Key.GetComponent<Image>().DOFade(0.0f, 0.2f).SetEase(Ease.Linear).SetLoops(4, LoopType.Restart);

                    if (winner == 0 || winner == 1)
                    {
                        winner = 1;
                    }
                    else
                    {
                        break;
                    }

                    Vector3 convertPoint = new Vector3(nearObj.Key.transform.localPosition.x, nearObj.Key.transform.localPosition.y + 1, nearObj.Key.transform.localPosition.z);
                    pointText.transform.localPosition = convertPoint;
                    pointText.gameObject.SetActive(true);

                    // The special stone doubles only this thrown-stone score.
                    int point = (int)((10f - nearObj.Value) * 30f);
                    if(isSpecialCurling) {
                        point *= 2;
                    }

                    onceTotalPoint += point;
                    pointText.text = point.ToString() + " P";
                    _displayTotalPoint();

                }
                else if (nearObj.Key.name.Substring(0, 10) == "CurlingOwn")
                {
                    nearObj.Key.GetComponent<SpriteRenderer>().DOFade(0.0f, 0.2f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);

                    if (winner == 0 || winner == 1)
                    {
                        winner = 1;
                    }
                    else
                    {
                        break;
                    }

                    Vector3 convertPoint = new Vector3(nearObj.Key.transform.position.x, nearObj.Key.transform.position.y + 1, nearObj.Key.transform.position.z);
                    pointText.transform.localPosition = convertPoint;

                    pointText.gameObject.SetActive(true);

                    int point = (int)((10f - nearObj.Value) * 30f);
                    onceTotalPoint += point;

                    pointText.text = point.ToString() + " P";
                    _displayTotalPoint();
                }
                else if (nearObj.Key.name.Substring(0, 10) == "CurlingEne")
                {
                    nearObj.Key.GetComponent<SpriteRenderer>().DOFade(0.0f, 0.5f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);

                    if (winner == 0 || winner == 2)
                    {
                        winner = 2;
                    }
                    else
                    {
                        break;
                    }

                    Vector3 convertPoint = new Vector3(nearObj.Key.transform.position.x, nearObj.Key.transform.position.y + 1, nearObj.Key.transform.position.z);
                    pointText.transform.localPosition = convertPoint;

                    pointText.gameObject.SetActive(true);

                    int point = 0;
                    pointText.text = point.ToString() + " P";
                    _displayTotalPoint();
                }

                // Stops early once the index passes one more than the own array length.
                if(i > (1 + ownCurlingObjList.Length)) {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        // Pauses two seconds only if isEnd is set; the loop body runs at most once.
        while(isEnd) {
            yield return new WaitForSeconds(2.0f);
            break;
        }

        // Counts totalPoint up to the new sum over 1 s through Number, which also refreshes
        // ScoreText. The 2 s scale below outlasts this tween, so totalPoint already holds the new
        // sum when the callback reaches _judgeNextStage.
        DOTween.To(() => Number, x => Number = x, totalPoint + onceTotalPoint, 1f);
        pointText.text = string.Empty;

        pointBigText.GetComponent<RectTransform>().localScale = new Vector3(0.01f, 0.01f, 0);
        pointBigText.text = onceTotalPoint.ToString() + " P";
        // After the big total grows for 2 s, it is cleared. Throws 1 and 2 then restart, and the
        // third ends the event.
        pointBigText.GetComponent<RectTransform>().DOScale(new Vector3(2f, 2f), 2.0f).OnComplete(() => {
            pointBigText.text = string.Empty;
            pointBigText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            
            if(playCount >= 3) {
              Debug.Log("next stage?");
              curlingStatus = CurlingStatus.end;
              _judgeNextStage();
            } else {
                Debug.Log("restart game");
                StartCoroutine(RestartGame());
            }
        });
    }

    /// <summary>
    /// Tween target for the running total. It reads totalPoint, and each set writes both totalPoint
    /// and the score label.
    /// </summary>
    public int Number
    {
        get { return totalPoint; }
        set { totalPoint = value; ScoreText.text = totalPoint.ToString() + " P"; }
    }

    private void _judgeNextStage()
    {
        // Outside training, the best score is checked before _setTotalGamePoint, because that
        // method reads isBestUpdate to choose what to send to the ranking.
        if(!AllGameDifinition.trainingFlag) {
            // count best point update
            _judgeBestScore();

            _setTotalGamePoint();
        }

        // judge is ok for point pass
        if (totalPoint >= AllGameDifinition.curlingPassPoint)
        {
            Debug.Log("stage complete");
            AllGameDifinition.passString = AllGameDifinition.curlingPassPoint.ToString() + " P";
            AllGameDifinition.resultString = totalPoint.ToString() + " P";
            AllGameDifinition.pointString = resultPoint.ToString() + " P";

            StageController.StageComplete(AllGameDifinition.playList[0], 4f, false);

            if(AllGameDifinition.isDecathlon) {
                Debug.Log("judge next stage " + AllGameDifinition.playList[0] + " : " + resultPoint);
                StageController.SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }
        }
        else
        {
            Debug.Log("game over : " + gameObject.name);
            Debug.Log("game over : " + StageController.name);
            StageController.GameOver(AllGameDifinition.playList[0], 4f);
        }
    }

    /// <summary>
    /// Compares with the stored best. Only on a strict improvement does it set the flag, show the
    /// banner and save totalPoint, so a tie keeps the old best.
    /// </summary>
    private void _judgeBestScore() {
        float curlingBestPoint = PlayerPrefs.GetInt(Constants.curlingBestScoreKey, 0);
        if(curlingBestPoint < totalPoint) {
            isBestUpdate = true;
            bestScoreUpdateText.gameObject.SetActive(true);
            bestScoreUpdateText.text = "BEST SCORE !";
            PlayerPrefs.SetInt(Constants.curlingBestScoreKey, totalPoint);
        }
    }

    // add experience
    private void _setTotalGamePoint()
    {
        // Earned points are totalPoint / 60 below 5000 and totalPoint / 50 from 5000 up, using
        // integer division. A difficulty bonus is added: 500, 700 or 900, or 300, 500 or 800 in
        // decathlon. For example, 3000 points on difficulty 1 outside decathlon gives 50 + 700 =
        // 750, and 6000 gives 120 + 700 = 820.
        int difficultyPoint = 0;

        if(!AllGameDifinition.isDecathlon)
        {
            if(AllGameDifinition.difficulty == 0)
            {
                difficultyPoint = 500;
            } else if(AllGameDifinition.difficulty == 1) {
                difficultyPoint = 700;
            } else if(AllGameDifinition.difficulty == 2) {
                difficultyPoint = 900;
            }
        }
        else
        {
            if(AllGameDifinition.difficulty == 0)
            {
                difficultyPoint = 300;
            }
            else if(AllGameDifinition.difficulty == 1) {
                difficultyPoint = 500;
            } else if(AllGameDifinition.difficulty == 2) {
                difficultyPoint = 800;
            }
        }

        if(totalPoint < 5000) {
            resultPoint = totalPoint / 60;
        } else {
          resultPoint = totalPoint / 50;
        }

        resultPoint += difficultyPoint;
        Debug.Log("resultPoint : " + resultPoint);

        // In decathlon the points go to the run total; otherwise they become player experience.
        if (AllGameDifinition.isDecathlon)
        {
            _setDecathlonTotalPoint();
        }
        else
        {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }

        // Sends both scores to the ranking when both bests improved. Otherwise it sends the event
        // score alone or the decathlon total alone, with 0 in the unused slot. The first two cases
        // skip the send when no user name is stored.
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        if(isBestUpdate && isDecathlonBestUpdate) {
            if(userName != null) {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, totalPoint, AllGameDifinition.totalPoint);
            }
        } else if(isBestUpdate) {
            if(userName != null) {
                Debug.Log("ranking send single");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, totalPoint, 0);
            }
        } else if (isDecathlonBestUpdate) {
            SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
        }
    }

    // count point and set value
    private void _setDecathlonTotalPoint()
    {
        // Adds this event's points to the run total and shows it. When playListCurrentNum equals
        // the playlist length, this is the last event: the total is compared with the stored best
        // for 3, 5 or 12 events and saved on a strict improvement, which also sets
        // isDecathlonBestUpdate for the ranking step. The index advances on every call.
        AllGameDifinition.totalPoint += resultPoint;
        totalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";
        int finishNum = AllGameDifinition.playListCount;
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + finishNum);
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
        if (AllGameDifinition.playListCurrentNum == finishNum)
        {
            // total point set check
            int totalBestPoint = 0;

            if(finishNum == 3) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            } else if(finishNum == 5) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            } else if(finishNum == 12) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }

            // judge best point definitions
            if(AllGameDifinition.totalPoint > totalBestPoint) {
                isDecathlonBestUpdate = true;
                if(finishNum == 3) {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                } else if(finishNum == 5) {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                } else if(finishNum == 12) {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }
            }
        }
        AllGameDifinition.playListCurrentNum++;
    }

    /// <summary>
    /// Tween adapters for the three per-throw result rows. The getter returns 0, so each tween
    /// counts up from zero, and the setter writes both onceTotalPoint and that row's label.
    /// </summary>
    public int FirstNumber
    {
        get { return 0; }
        set { onceTotalPoint = value; firstResultText.text = onceTotalPoint.ToString() + " P"; }
    }

    public int SecondNumber
    {
        get { return 0; }
        set { onceTotalPoint = value; secondResultText.text = onceTotalPoint.ToString() + " P"; }
    }

    public int ThirdNumber
    {
        get { return 0; }
        set { onceTotalPoint = value; thirdResultText.text = onceTotalPoint.ToString() + " P"; }
    }

    /// <summary>
    /// Animates the row for the current throw up to onceTotalPoint over 1 s. It is called after
    /// each scored stone, so each call starts a new tween from zero. A playCount outside 1 to 3
    /// shows nothing.
    /// </summary>
    private void _displayTotalPoint() {
        switch (playCount)
        {
            case 1:
                DOTween.To(() => FirstNumber, x => FirstNumber = x, onceTotalPoint, 1f);
                break;
            case 2:
                DOTween.To(() => SecondNumber, x => SecondNumber = x, onceTotalPoint, 1f);
                break;
            case 3:
                DOTween.To(() => ThirdNumber, x => ThirdNumber = x, onceTotalPoint, 1f);
                break;
        }
    }

    /// <summary>
    /// Prepares the next throw after 3 s. It clears the throw score and winner; restores the
    /// stone's size, collider, colour and start position; clears floor hits; and puts the lines and
    /// cameras back. It increments playCount before _setCurlingPosition so the next layout loads,
    /// then rearms through GameStart.
    /// </summary>
    IEnumerator RestartGame()
    {
        yield return new WaitForSeconds(3.0f);
        curlingStatus = CurlingStatus.none;
        onceTotalPoint = 0;
        winner = 0;

        GetComponent<RectTransform>().sizeDelta = new Vector2(1.5f, 1.5f);
        GetComponent<CircleCollider2D>().radius = 0.75f;

        floor2.SetHitFlag(false);
        floor3.SetHitFlag(false);
        floor4.SetHitFlag(false);
        floor5.SetHitFlag(false);

        ViewButon.gameObject.SetActive(true);
        backButton.gameObject.SetActive(false);

        this.transform.localPosition = startPos;

        // Range(1, 10) gives 1 to 9, so about one throw in nine is special: lit and tinted yellow.
        if(Random.Range(1, 10) == 1) {
            isSpecialCurling = true;
            GetComponent<Light>().enabled = true;
            GetComponent<Image>().color = new Color(1f, 0.92941177f, 0f);
        } else {
            isSpecialCurling = false;
            GetComponent<Light>().enabled = false;
            GetComponent<Image>().color = new Color(1f, 1f, 1f);
        }

        startLine.transform.localPosition = startLinePos;
        throwLine.transform.localPosition = throwLineStartPos;
        moveCamera.transform.position = new Vector3(5f, 0, -10);
        moveCamera.GetComponent<CurlingCamera>().setMovingFlag(false);
        viewCamera.SetActive(true);
        isEnd = false;
        pointText.text = string.Empty;
        startLine.SetActive(true);
        throwLine.SetActive(true);

        Debug.Log("restart : " + playCount);
        playCount++;
        _setCurlingPosition();

        GameStart();
    }

    /// <summary>
    /// Bottom-left screen corner in world space with y negated. Start uses its y as the upper limit
    /// and its x as the left edge.
    /// </summary>
    private Vector3 getScreenTopLeft()
    {
        Vector3 topLeft = this.mainCamera.ScreenToWorldPoint(Vector3.zero);
        topLeft.Scale(new Vector3(1, -1, 1));
        return topLeft;
    }

    /// <summary>
    /// Top-right screen corner in world space with y negated. Start uses its y as the lower limit
    /// and its x as the right edge.
    /// </summary>
    private Vector3 getScreenBottomRight()
    {
        Vector3 bottomRight = this.mainCamera.ScreenToWorldPoint(
            new Vector3(Screen.width, Screen.height, 0));
        bottomRight.Scale(new Vector3(1, -1, 1));
        return bottomRight;
    }
}
