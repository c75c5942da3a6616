/*
 * Runs one hammer-throw event: it lays out the field, shows the how-to-play canvas, gives the
 * player three timed flick throws, scores each landing and then decides pass or game over. A flick
 * comes in through FlickThrow, which turns the swipe into a power and an angle for the ground
 * hammer; the landing arrives as a 2D trigger hit, and a timeout or a negative power arrives as
 * ThrowFault. Both paths meet in _throwFinish, which the status field lets run only once per
 * attempt. After the third attempt, the best distance is saved as a personal best, turned into
 * points, added to any decathlon total and sent to the ranking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HammerGameController : MonoBehaviour
{

    public AudioClip clip;
    public AudioClip sakebiClip;
    public AudioClip landingClip;
    public GameObject playerObj;

    public HammerMove hammer;
    public HammerGroundMove groundHammer;

    public HammerFlickThrow flickThrow;

	public Canvas PlayCanvas;
	public Canvas PlayMiniCanvas;

	public Canvas PauseCanvas;
	public Button PauseButton;

	/// <summary>
	/// World x of the throw origin and of the landing object; Start sets the origin to 0 and it is
	/// not changed afterwards.
	/// </summary>
	private float startPos;
	private float endPos;
	/// <summary>
	/// Longest distance in metres over the attempts so far; this is the value judged after the
	/// third throw.
	/// </summary>
	private float currentPoint;
	private int resultPoint;
	/// <summary>
	/// Grows by 300 on each HitLuckyItem call and is added once to resultPoint, so hits from any of
	/// the three attempts count.
	/// </summary>
	private int luckyItemBonusPoint;
	private GameObject luckyItemObj;

	public Canvas ButtonCanvas;

	// item
	private GameObject itemCanvas;

    // result
    private bool isBestUpdate;
    private bool isDecathlonBestUpdate;

    public Text bestScoreText;
    public Text passScoreText;
    public Text firstScoreText;
    public Text secondScoreText;
    public Text thirdScoreText;
    public Text bestUpdateText;
    /// <summary>
    /// Starts as the stored best and is raised by any longer throw, so the "BEST SCORE !" label
    /// compares against the session's best as well.
    /// </summary>
    private float gameBestScore;

    public Text bestScoreMiniText;
    public Text passScoreMiniText;
    public Text firstScoreMiniText;
    public Text secondScoreMiniText;
    public Text thirdScoreMiniText;

    public Text decathlonTotalPointTitleText;
    public Text decathlonTotalPointText;
    public Text decathlonTotalBestPointTitleText;
    public Text decathlonTotalBestPointText;
    public Text miniDecathlonTotalPointTitleText;
    public Text miniDecathlonTotalPointText;
    public Text miniDecathlonTotalBestPointTitleText;
    public Text miniDecathlonTotalBestPointText;

    /// <summary>
    /// 1-based attempt number; _throwFinish writes into the first, second or third score slot and
    /// increments it afterwards.
    /// </summary>
    private int playCount;

    private bool isRightUp;
    public Text ThrowResultText;
    public Text ThrowResultMiniText;

    /// <summary>
    /// Starts as the player's base hammer power and is scaled up by the item type in StartGame
    /// before it multiplies the flick speed.
    /// </summary>
    private float throwPowerUpValue;
    private float hammerFlickSpeed;

    private enum GameStatus {
        ready,
        countDown,
        start,
        throwing,
        goal
    };

    /// <summary>
    /// Guards scoring: _throwFinish and the trigger handler only act while this is start, and
    /// _throwFinish moves it to goal, so a fault and a landing in the same attempt score only once.
    /// </summary>
    private GameStatus status;

    private Sequence mySequence;

    // description
    public Canvas DescriptionCanvas;
    public Image DescriptionCompImage;
    public Text DescriptionText;
    public Image DescriptionWakuImage;
    public Text DescriptionHowToPlayText;
    public Image DescriptionImage;
    public Toggle DescriptionSkipToggle;

    private bool isMainGamePlaying;

    /// <summary>
    /// X position of the 40th field marker, recorded by _createField and used as the camera's
    /// starting point for the intro pan.
    /// </summary>
    private float goalPosX;

    // count down
    public Text startCountDownText;
    private bool isCountDown;
    /// <summary>
    /// Seconds left for the current throw; FixedUpdate counts it down and the displayed number is
    /// its truncated integer part.
    /// </summary>
    private float countDownTime;

    private int countDownIntTime;

	void Awake()
    {
		// The item canvas is created once, hidden, and only shown through OpenItemCanvas.
		GameObject itemObj = ResourceCache.Load("Common/ItemCanvas");
		itemCanvas = Instantiate(itemObj, Vector2.zero, Quaternion.identity);
		itemCanvas.SetActive(false);
    }

    #region item
	public void OpenItemCanvas()
    {
		itemCanvas.SetActive(true);
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // The remaining setup reads player stats and stored scores before the UI is filled in, so
        // the labels show saved values from the first frame.
        SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
        AllGameDifinition.setHammerInfo();

        startPos = 0;
        currentPoint = 0;
        playCount = 1;

        throwPowerUpValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetHammerBasePower();
        hammerFlickSpeed = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetHammerFlickSpeed();

        _createField();

        _setBestScore();
        _setPassScore();
        _setTotalPoint();

        _setDefaultUi();

        _setPlayerPosition();

		// Centres the description canvas on a 1920x1080 layout at unit scale before it is shown.
		DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960f, 540f);
        DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
		DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

		// On the first visit the skip toggle is hidden and the shown flag is stored as 1, so the
		// toggle appears on every later visit.
		if (PlayerPrefs.GetInt(Constants.howToPlayShownHammer, 0) == 0) {
            DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownHammer, 1);

        } else {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }
        DescriptionCanvas.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (isCountDown) {

            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the countdown advances
            // once per physics step.
            countDownTime -= Time.deltaTime;

            countDownIntTime = (int)countDownTime;

            startCountDownText.text = countDownIntTime.ToString();

            // Because the cast truncates, this fires once the time drops below 1 second; for
            // example, 0.98 becomes 0 and the throw is ruled a fault.
            if (countDownIntTime <= 0) {
                countDownIntTime = 0;
                isCountDown = false;
                ThrowFault();
            }
        }
    }

    /// <summary>
    /// Only this method starts the countdown; FlickThrow, a timeout and a fault stop it, so each
    /// attempt needs a new call with true.
    /// </summary>
    public void CountDownStart(bool flag)
    {
        isCountDown = flag;
        if (isCountDown) {
            // The pause button is turned back on by RetryGame, not here.
            PauseButton.interactable = false;
        }
    }

    public void StartGame()
    {
        status = GameStatus.start;
        countDownTime = 9;

        // Item types 1 and 3 raise the power by 5% and types 2 and 4 by 15%; for example, a base
        // of 1000 becomes 1050 or 1150, and any other type leaves it unchanged.
        switch (AllGameDifinition.gameItemType) {
            case 1:
            case 3:
                throwPowerUpValue *= 1.05f;
                break;

            case 2:
            case 4:
                throwPowerUpValue *= 1.15f;
                break;

            default:
                break;
        }
        
        ButtonCanvas.gameObject.SetActive(false);
        hammer.SetGameStatus(true);
        flickThrow.SetGameStatus(true);
    }

    private void _moveCamera()
    {
        // Shows the description, puts the camera at the goal marker and pans it back to the
        // origin.
        GameObject cameraObj = GameObject.Find("Main Camera");
		if (PlayerPrefs.GetInt(Constants.howToPlayShownHammer, 0) == 0) {
            DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownHammer, 1);

        } else {
            DescriptionSkipToggle.gameObject.SetActive(true);
        }

		DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960f, 540f);
		DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
		DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        DescriptionCanvas.gameObject.SetActive(true);

        DescriptionCanvas.transform.Find("GameObject").GetComponent<HammerHowToPlay>().StartHowToPlay();

        cameraObj.transform.position = new Vector3(goalPosX, 0f, -10f);

        // After a 2 second wait the camera takes 25 seconds to reach the origin; each description
        // element then shrinks to 0.01 scale over 1 second, and the canvas is hidden when the
        // image tween finishes.
        mySequence.AppendInterval(2f).Append(cameraObj.transform.DOMove(new Vector3(0f, 0f, -10f), 25f).OnComplete(delegate() {
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete(delegate() {
                DescriptionCanvas.gameObject.SetActive(false);
                cameraObj.GetComponent<Camera>().backgroundColor = new Color32(17, 154, 29, 255);
                Debug.Log("on complete 2");
            });
            // Camera follow is turned on at the end of the pan so it does not fight the DOMove
            // tween while the pan runs.
            if (!cameraObj.GetComponent<MoveToPlayer>().isActiveAndEnabled) {
                cameraObj.GetComponent<MoveToPlayer>().enabled = true;
            }
        }));
    }

    /// <summary>
    /// Coroutine form of the same intro pan: it waits 2 seconds, moves the camera to the origin
    /// over 25 seconds, then shrinks and hides the description.
    /// </summary>
    private IEnumerator moveCameraToStart()
    {
        GameObject cameraObj = GameObject.Find("Main Camera");

        yield return new WaitForSeconds(2f);

        cameraObj.transform.DOMove(new Vector3(0f, 0f, -10f), 25f).OnComplete(delegate() {
            Debug.Log("on complete");
            DescriptionText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionSkipToggle.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionCompImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionWakuImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionHowToPlayText.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f);
            DescriptionImage.GetComponent<RectTransform>().DOScale(new Vector3(0.01f, 0.01f), 1f).OnComplete(delegate() {
                DescriptionCanvas.gameObject.SetActive(false);
                cameraObj.GetComponent<Camera>().backgroundColor = new Color32(17, 154, 29, 255);
                Debug.Log("on complete 2");
            });
            if (!cameraObj.GetComponent<MoveToPlayer>().isActiveAndEnabled) {
                cameraObj.GetComponent<MoveToPlayer>().enabled = true;
            }
        });
    }

    public void SkipDescription()
    {
        // Does nothing unless the toggle is on; it is reset to off at once, so the next open
        // starts with the toggle cleared.
        if (!DescriptionSkipToggle.isOn)
        {
            return;
        }

        DescriptionSkipToggle.isOn = false;
        DescriptionCanvas.gameObject.SetActive(false);

        DescriptionCanvas.transform.Find("GameObject").GetComponent<HammerHowToPlay>().EndDescription();

        // A description opened from the pause menu goes back to the pause canvas. The first close
        // before play shows the start buttons and marks the main game as running.
        if (isMainGamePlaying)
        {
            PauseCanvas.gameObject.SetActive(true);
        }
        else
        {
            ButtonCanvas.gameObject.SetActive(true);
            isMainGamePlaying = true;
        }
        // Puts the camera back at the origin with follow enabled and the play background color,
        // whichever tween was in progress.
        GameObject cameraObj = GameObject.Find("Main Camera");
        cameraObj.transform.position = new Vector3(0f, 0f, -10f);
        cameraObj.GetComponent<MoveToPlayer>().enabled = true;

        cameraObj.GetComponent<Camera>().backgroundColor = new Color32(17, 154, 29, 255);
    }

    public void OpenPauseCanvas()
    {
        PauseCanvas.gameObject.SetActive(true);
    }

    public void ClosePauseCanvas()
    {
        PauseCanvas.gameObject.SetActive(false);
    }

    public void OpenDescription()
    {
        PauseCanvas.gameObject.SetActive(false);

        //HowToPlayは有効化(OnEnable)で開始
        DescriptionCanvas.gameObject.SetActive(true);

    }

    private void _startAction()
    {
    }

    private void _setPlayerPosition()
	{

    }

    /// <summary>
    /// Lays out 52 markers 10 units apart. pos.x starts at 20 and is raised before each marker is
    /// placed, so markers run from x=30 to x=540.
    /// </summary>
    private void _createField()
    {
		GameObject goalObj = ResourceCache.Load("Javelin/groundGoalObj");
        GameObject birdObj = ResourceCache.Load("Hammer/Bird");

        Vector3 pos = new Vector3(20, 0, 0);

        int goalPosition = 40;
        int wholePosition = 50;
        int birdPosition = 15;

        for (int i = 0; i <= (wholePosition + 1); i++) {
            // These checks run before pos.x is raised: the goal x is 20+40*10=420 and the bird
            // appears at 20+15*10=170.
            if (i == goalPosition) {
                goalPosX = pos.x;
            }
            if (i == birdPosition) {
                luckyItemObj = Instantiate(birdObj, pos, Quaternion.identity);
                // The bird stays hidden until a flick throw activates it.
                luckyItemObj.SetActive(false);
            }
            pos.x += 10;

            Instantiate(goalObj, pos, Quaternion.identity);
        }
    }

    private void _setTotalPoint()
    {
        // In a decathlon the running total and the stored best for that playlist length are shown;
        // a length other than 3, 5 or 12 shows a best of 0.
        if (AllGameDifinition.isDecathlon) {
            decathlonTotalPointText.text = AllGameDifinition.totalPoint + " P";
            miniDecathlonTotalPointText.text = AllGameDifinition.totalPoint + " P";

            int totalBestPoint = 0;
            if (AllGameDifinition.playListCount == 3) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
            } else if (AllGameDifinition.playListCount == 5) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
            } else if (AllGameDifinition.playListCount == 12) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }
            decathlonTotalBestPointText.text = totalBestPoint + " P";
            miniDecathlonTotalBestPointText.text = totalBestPoint + " P";

        } else {
            // Outside a decathlon, every total-point label on both canvases is hidden.
            decathlonTotalPointTitleText.gameObject.SetActive(false);
            decathlonTotalPointText.gameObject.SetActive(false);
            decathlonTotalBestPointTitleText.gameObject.SetActive(false);
            decathlonTotalBestPointText.gameObject.SetActive(false);
            miniDecathlonTotalPointTitleText.gameObject.SetActive(false);
            miniDecathlonTotalPointText.gameObject.SetActive(false);
            miniDecathlonTotalBestPointTitleText.gameObject.SetActive(false);
            miniDecathlonTotalBestPointText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the main play canvas stays visible; the start buttons are hidden until the description
    /// is skipped.
    /// </summary>
    private void _setDefaultUi()
    {
        PlayMiniCanvas.gameObject.SetActive(false);
        ButtonCanvas.gameObject.SetActive(false);

        bestUpdateText.gameObject.SetActive(false);

        firstScoreText.text = "-";
        secondScoreText.text = "-";
        thirdScoreText.text = "-";

        firstScoreMiniText.text = "-";
        secondScoreMiniText.text = "-";
        thirdScoreMiniText.text = "-";
    }

    private void _setBestScore()
    {
        float score = PlayerPrefs.GetFloat(Constants.hammerBestScoreKey, 0f);
        // The whole metres and three decimals are printed with an "m" between them; for example,
        // 45.678 gives "45" and "0.678".Substring(2,3), which is "678", so the label reads
        // "45m678".
        float scoreDecimalPoint = score % 1;

        gameBestScore = score;

        bestScoreText.text = ((int)System.Math.Truncate(score)) + "m" + scoreDecimalPoint.ToString("F3").Substring(2, 3);
        bestScoreMiniText.text = ((int)System.Math.Truncate(score)) + "m" + scoreDecimalPoint.ToString("F3").Substring(2, 3);
    }

    private void _setPassScore()
    {
        // The pass mark is shown in the same "NmDDD" style, with zero decimals.
        passScoreText.text = AllGameDifinition.passHammerPoint + "m000";
        passScoreMiniText.text = AllGameDifinition.passHammerPoint + "m000";
    }

    public void HitLuckyItem()
    {
        luckyItemBonusPoint += 300;
    }

	public float GetHammerFlickSpeed()
    {
        return hammerFlickSpeed;
    }

    public void FlickThrow(float[] values)
    {
        isCountDown = false;

        // values[0] and values[1] are the flick's x and y components and values[2] is its speed;
        // posX and posY feed only the log line.
        float flickSpeed = values[2] / 1.5f;
        float posX = PlayCanvas.transform.position.x / 1.333f - values[0];
        float posY = PlayCanvas.transform.position.y / 1.333f - values[1];

        // The angle is clamped to 30 to 60 degrees: a flick of (1,1) keeps 45, a flat (1,0) rises
        // to 30, and a steep one drops to 60.
        float direction = Mathf.Atan2(values[1], values[0]) * Mathf.Rad2Deg;
        Debug.Log("original direction : " + direction);

        if (direction < 30f)
        {
            direction = 30f;
        }
        else if (direction > 60f)
        {
            direction = 60f;
        }

        Debug.Log("pos : " + posX + " : " + posY);
        Debug.Log("Hammer speed : " + flickSpeed);

        // For example, a speed value of 4050 gives 2700 after the 1.5 division; with a power value
        // of 1000 this yields 2700*1000/2700 = 1000.
        float power = flickSpeed * throwPowerUpValue / 2700;

        Debug.Log("powe : " + power);
        Debug.Log("direction : " + direction);

        SingletonMonoBehaviour<AudioSePlay>.Instance.SetSakebiAudioSource(sakebiClip);
        groundHammer.ThrowHammer(power, direction);

        hammer.Throwing();

        PlayCanvas.gameObject.SetActive(false);
        PlayMiniCanvas.gameObject.SetActive(true);
        // A negative power ends the attempt as a fault right away, and no landing will be scored.
        if (power < 0)
        {
            ThrowFault();
        }
        // The bird is released on every throw so it can be hit while the hammer is in the air.
        luckyItemObj.SetActive(true);
        luckyItemObj.GetComponent<HammerLuckyItem>().StartBirdFly();

        GameObject cameraObj = GameObject.Find("Main Camera");
        cameraObj.GetComponent<MoveToPlayer>().CameraStop(false);
        // The camera stops holding still and starts following the throw with these two camera
        // parameters.
        cameraObj.GetComponent<MoveToPlayer>().JavelinThrowing(true, 10f, 14f);

    }

    /// <summary>
    /// Only changes the camera-follow parameters; the array argument is not read.
    /// </summary>
    public void ThrowHammer(float[] values)
    {
        GameObject cameraObj = GameObject.Find("Main Camera");
        cameraObj.GetComponent<MoveToPlayer>().JavelinThrowing(true, 50f, 12f);
    }

    public void HammerFalling()
    {
        GameObject cameraObj = GameObject.Find("Main Camera");
        cameraObj.GetComponent<MoveToPlayer>().SetJavelinFalling(true);
    }

    public void CanThrow()
    {

    }

	/// <summary>
	/// A fault scores 0 with the flying flag, which puts "-" in that attempt's slot, and then runs
	/// the normal retry or judge flow through _throwFinish.
	/// </summary>
	public void ThrowFault()
    {
        ThrowResultText.text = "Fault";
        ThrowResultMiniText.text = "Fault";

        hammer.SetGameStatus(false);
        flickThrow.SetGameStatus(false);
        hammer.Throwing();

        _throwFinish(0, 0, true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the first scoring hit counts: later hits after status leaves start, and objects not
        // tagged "Spear", are logged and ignored.
        if (status != GameStatus.start) {
            Debug.Log("status : " + status);
            return;
        }

        if (other.tag != "Spear") {
            Debug.Log("tag : " + other.tag);
            return;
        }

        SingletonMonoBehaviour<AudioSePlay>.Instance.SetLandingAudioSource(landingClip);

        hammer.SetGameStatus(false);
        flickThrow.SetGameStatus(false);

        groundHammer.FinishThrow();

        endPos = other.transform.position.x;

        Debug.Log("start : " + startPos);
        Debug.Log("end : " + endPos);

        _throwFinish(startPos, endPos);
    }

    /// <summary>
    /// Runs once per attempt. It fills the score slot, updates the session best, and then either
    /// schedules a retry or, after the third attempt, judges the event.
    /// </summary>
    private void _throwFinish(float start, float end, bool isFlying = false)
    {
        if (status != GameStatus.start) {
            return;
        }

        status = GameStatus.goal;
        // World units are divided by 3.5 to get metres and rounded to three decimals; for example,
        // a landing at x=140 with start 0 gives 40.000, and a landing behind the start is clamped
        // to 0.
        float throwDistance = (end - start) / 3.5f;

        if (throwDistance < 0) {
            throwDistance = 0;
        }
        throwDistance = (float)System.Math.Round(throwDistance, 3);

        Debug.Log("throw finish " + playCount);

        switch (playCount) {
            case 1:
                if (!isFlying)
                {
                    float distanceDecimalPoint = throwDistance % 1;
                    firstScoreText.text = ((int)System.Math.Truncate(throwDistance)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
                    firstScoreMiniText.text = ((int)System.Math.Truncate(throwDistance)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
                }
                else
                {
                    firstScoreText.text = "-";
                    firstScoreMiniText.text = "-";
                }
                break;

            case 2:
                if (!isFlying)
                {
                    float distanceDecimalPoint = throwDistance % 1;
                    secondScoreText.text = ((int)System.Math.Truncate(throwDistance)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
                    secondScoreMiniText.text = ((int)System.Math.Truncate(throwDistance)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
                }
                else
                {
                    secondScoreText.text = "-";
                    secondScoreMiniText.text = "-";
                }
                break;

            case 3:
                if (!isFlying)
                {
                    float distanceDecimalPoint = throwDistance % 1;
                    thirdScoreText.text = ((int)System.Math.Truncate(throwDistance)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
                    thirdScoreMiniText.text = ((int)System.Math.Truncate(throwDistance)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
                }
                else
                {
                    thirdScoreText.text = "-";
                    thirdScoreMiniText.text = "-";
                }
                break;

            default:
                break;
        }

        // Only the longest attempt is kept, so a fault (distance 0) never lowers an earlier
        // result.
        if (throwDistance > currentPoint) {
            currentPoint = throwDistance;
        }

        if (gameBestScore < throwDistance) {
            gameBestScore = throwDistance;
            bestUpdateText.gameObject.SetActive(true);
            bestUpdateText.text = "BEST SCORE !";
        }

        // playCount is still the old value here: attempts 1 and 2 lead to a retry, and attempt 3
        // leads to judging, which gives exactly three throws.
        if (playCount <= 2) {
            Debug.Log("retry game");
            StartCoroutine(RetryGame());

        } else {
            _judgeNextStage(currentPoint);
        }
        playCount++;
    }

    /// <summary>
    /// After a 3 second pause, puts UI, bird, hammers and camera back in their pre-throw state and
    /// reopens scoring by setting status to start.
    /// </summary>
    private IEnumerator RetryGame()
    {
        yield return new WaitForSeconds(3f);

        Debug.Log("retry game 2");

        PauseButton.interactable = true;
        hammer.RetryGame();

        flickThrow.SetGameStatus(true);

        bestUpdateText.gameObject.SetActive(false);

        PlayCanvas.gameObject.SetActive(true);
        PlayMiniCanvas.gameObject.SetActive(false);
        ButtonCanvas.gameObject.SetActive(false);
        luckyItemObj.GetComponent<HammerLuckyItem>().ResetBird();
        luckyItemObj.SetActive(false);

        ThrowResultText.text = string.Empty;
        ThrowResultMiniText.text = string.Empty;

        status = GameStatus.start;
        // The timer is reset to 9 and the label to "8", the first value the truncated countdown
        // will show.
        countDownTime = 9f;
        startCountDownText.text = "8";

        hammer.SetDefaultPosition();
        groundHammer.SetDefaultPosition();

        GameObject camera = GameObject.Find("Main Camera");
        // The camera is held in place and reset to the origin, the play background and size 6
        // until the next flick releases it.
        camera.GetComponent<MoveToPlayer>().CameraStop(true);
        camera.GetComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        camera.GetComponent<Camera>().backgroundColor = new Color32(17, 154, 29, 255);
        camera.GetComponent<Camera>().orthographicSize = 6f;
    }

    /// <summary>
    /// Receives the session best. Outside training, the personal best and points are updated first,
    /// so the ranking flags and resultPoint are ready before the result strings are built.
    /// </summary>
    private void _judgeNextStage(float distance)
    {

        if (!AllGameDifinition.trainingFlag) {
            _judgeBestScore();
            _setTotalGamePoint(distance);
        }

        // Reaching the pass mark exactly counts as a pass.
        if (distance >= AllGameDifinition.passHammerPoint) {
            // unlock next game
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeHammer);

            AllGameDifinition.passString = AllGameDifinition.passHammerPoint + "m000";
            float distanceDecimalPoint = distance % 1;
            // distance is currentPoint here, so the whole and decimal parts come from the same
            // value in the "NmDDD" format.
            AllGameDifinition.resultString = ((int)System.Math.Truncate(currentPoint)) + "m" + distanceDecimalPoint.ToString("F3").Substring(2, 3);
            AllGameDifinition.pointString = resultPoint + " P";

            GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f, false);

            if (AllGameDifinition.isDecathlon) {
                GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
            }

        } else {
            GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
        }
    }

    /// <summary>
    /// Points are the distance over the pass mark times 2 (or times 4 from 90 m), plus a difficulty
    /// bonus of 300, 500 or 800 for difficulty 0, 1 or 2, plus bird bonuses. For example, 60 m with
    /// a pass mark of 50 on difficulty 1 gives 20+500 = 520.
    /// </summary>
    private void _setTotalGamePoint(float distance)
    {
        int difficultyPoint = 0;

        if (AllGameDifinition.difficulty == 0)
        {
            difficultyPoint = 300;
        }
        else if (AllGameDifinition.difficulty == 1)
        {
            difficultyPoint = 500;
        }
        else if (AllGameDifinition.difficulty == 2)
        {
            difficultyPoint = 800;
        }

        if (distance < 90)
        {
            resultPoint = (int)((distance - AllGameDifinition.passHammerPoint) * 2f);
        }
        else
        {
            resultPoint = (int)((distance - AllGameDifinition.passHammerPoint) * 4f);
        }

        resultPoint += difficultyPoint;
        resultPoint += luckyItemBonusPoint;

        // A decathlon adds the points to the running total; a single event turns them into
        // experience instead.
        if (AllGameDifinition.isDecathlon) {
            _setDecathlonTotalPoint();

        } else {
            SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
        }

        // Rankings are sent only when a user name is stored. Both a personal best and a decathlon
        // best send both values; otherwise the value that did not improve is sent as 0.
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);

        if (isBestUpdate && isDecathlonBestUpdate) {
            if (userName != null) {
                Debug.Log("ranking send double");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, distance, AllGameDifinition.totalPoint);
            }

        } else if (isBestUpdate) {
            if (userName != null) {
                Debug.Log("ranking send single");
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, distance, 0);
            }

        } else if (isDecathlonBestUpdate) {
            if (userName != null) {
                SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0, AllGameDifinition.totalPoint);
            }
        }
        
    }

    /// <summary>
    /// The total is always updated, but the stored best for a 3, 5 or 12 event playlist is only
    /// compared and saved when this event is the last one, that is, when the current number equals
    /// the playlist length.
    /// </summary>
    private void _setDecathlonTotalPoint()
    {
        AllGameDifinition.totalPoint += resultPoint;
        decathlonTotalPointText.text = AllGameDifinition.totalPoint + " P";
        miniDecathlonTotalPointText.text = AllGameDifinition.totalPoint + " P";

        int playListCount = AllGameDifinition.playListCount;

        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
        Debug.Log("_setDecathlonTotalPoint " + playListCount);
        Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);

        if (AllGameDifinition.playListCurrentNum == playListCount)
        {
            int totalBestPoint = 0;
            if (playListCount == 3) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);

            } else if (playListCount == 5) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);

            } else if (playListCount == 12) {
                totalBestPoint = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
            }

            if (AllGameDifinition.totalPoint > totalBestPoint) {
                isDecathlonBestUpdate = true;

                if (playListCount == 3) {
                    PlayerPrefs.SetInt(Constants.decathlonThreeBestScoreKey, AllGameDifinition.totalPoint);
                } else if (playListCount == 5) {
                    PlayerPrefs.SetInt(Constants.decathlonFiveBestScoreKey, AllGameDifinition.totalPoint);
                } else if (playListCount == 12) {
                    PlayerPrefs.SetInt(Constants.decathlonAllBestScoreKey, AllGameDifinition.totalPoint);
                }

            }
        }
        // Moves on to the next event, whether or not this one was the last.
        AllGameDifinition.playListCurrentNum++;
    }

    /// <summary>
    /// Compares the session best with the stored hammer best and saves it at once when it is
    /// longer; the flag it sets is read later by the ranking step.
    /// </summary>
    private void _judgeBestScore()
    {
        Debug.Log("current score : " + currentPoint);

        float bestScore = PlayerPrefs.GetFloat(Constants.hammerBestScoreKey, 0f);
        if (bestScore < currentPoint) {
            isBestUpdate = true;

            PlayerPrefs.SetFloat(Constants.hammerBestScoreKey, currentPoint);
            PlayerPrefs.Save();
        }
    }
}
