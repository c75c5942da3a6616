/*
 * Runs one archery event as a series of rounds. Start loads the tuning values and shows the
 * description panel, and GameStart opens the RockOnCanvas. NextPlay moves playCount through rounds
 * 1, 2, 3, 4, 5, 8 and 12, each time resetting the target size and setting up that round's target,
 * moving enemy, rising items or apple people. The shot handlers share playCount, archeryPoint,
 * currentPoint and totalPoint. In rounds 8, 9, 10 and 12, DisableRockOnImage keeps the
 * archeryPoint that ThrowArrow copied from rockOnHitTrigger, so ThrowArrow must run first there.
 * After round 12 the total is checked against the stored best and the pass point, turned into
 * result points, and sent to the ranking when a best improved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Public fields are serialized scene references. The private fields hold the state of the current
/// run: Start sets them up, and NextPlay resets the per-shot and per-target values each round.
/// </summary>
public class ArcheryGameController2 : MonoBehaviour {

	public AudioClip clip;
	public AudioClip throwAudioClip;

	public ArcheryRockOnHitTrigger rockOnHitTrigger;

	public Canvas ButtonCanvas;
	public Button nextButton;
	public Canvas ThrowArrowCanvas;
	public Canvas RockOnCanvas;
	public Canvas PauseCanvas;

	public GameObject targetNormal;
	public GameObject targetEnemy;
	public GameObject burasagariEnemy;

	/// <summary>
	/// Centre of the current target, read from targetObj in _getArcheryPoint.
	/// </summary>
	private Vector3 targetPos;
	/// <summary>
	/// Hit point stored by ThrowArrow in round 10 for GetRuretPoint.
	/// </summary>
	private Vector3 hitPosition;
	/// <summary>
	/// Set in round 3 to targetNormal's ArcheryEnemyMove; ThrowArrow uses it to stop the target
	/// while isEnemyMove is set.
	/// </summary>
	private ArcheryEnemyMove enemy;
	private bool isEnemyMove;


	// pass count
	private int playCount;
	private int passPoint;
	private int bestScore;
	/// <summary>
	/// Points of the latest shot, truncated from archeryPoint in DisableRockOnImage and added to
	/// totalPoint in FinishThrow.
	/// </summary>
	private int currentPoint;
	private int totalPoint;
	/// <summary>
	/// totalPoint converted by _setTotalPoint; it feeds experience, the decathlon total and the
	/// result text.
	/// </summary>
	private int resultPoint;

	/// <summary>
	/// Half the side of the square scoring area around the target centre: 2.5 each round, halved to
	/// 1.25 on mini-target rounds.
	/// </summary>
	private float targetLength;
	/// <summary>
	/// Start each round as the half side and become the upper edges of the scoring box once
	/// _getArcheryPoint adds the target centre.
	/// </summary>
	private float getPointLimitX;
	private float getPointLimitY;

	private GameObject targetObj;
	/// <summary>
	/// Set for rounds 2 to 5; it multiplies the shot score by 4 to balance the halved target.
	/// </summary>
	private bool isMiniTarget;

	private bool isBestUpdate;
	private bool isDecathlonBestUpdate;

	/// <summary>
	/// Raw float score of the current shot. Item rounds fill it in ThrowArrow from
	/// rockOnHitTrigger; target rounds fill it in DisableRockOnImage.
	/// </summary>
	private float archeryPoint;

	// wind object
	public Image windObj;
	public Image windDireImage;
	public Text windPowerText;


	/// <summary>
	/// Wind angle in degrees and wind strength, rolled by _windActive and passed to the
	/// RockOnMainImage.
	/// </summary>
	private float windDirection;
	private float windPower;

	// for text
	public Text passPointText;
	public Text bestPointText;
	public Text pointText;
	public Text totalPointText;
	public Text pointBigText;
	public Text bestScoreUpdateText;
	public Text decathlonTotalPointTitleText;
	public Text decathlonTotalPointText;
	public Text decathlonTotalBestPointTitleText;
	public Text decathlonTotalBestPointText;

	// for animation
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
	private Camera mainCamera;


	private GameObject itemCanvas;

	// ojama
	public GameObject OjamaCloud;
	public GameObject OjamaNurikabe;

	// present box item
	public GameObject[] PresentBoxList;

	// baloon
	public GameObject[] BaloonList;
	public GameObject Ruret;

	// fast
	public GameObject[] FastBaloonList;

	// random item
	public GameObject randoUpCanvas;
	public GameObject[] randomUpList;
	/// <summary>
	/// Index of the next rising item that RandomUpItem launches; it is not reset between rounds.
	/// </summary>
	private int randomItemCount;

	// burasagari
	public GameObject applePeopleCanvas;
	public GameObject applePeople;

	/// <summary>
	/// Set by ThrowArrow when a round-12 shot reports zero from rockOnHitTrigger;
	/// DisableRockOnImage then scores the shot as zero. NextPlay clears it.
	/// </summary>
	private bool isOjamaHit;

	/// <summary>
	/// Tuning values copied from SetPlayerStatus in Start and exposed by the getters below.
	/// GameStart can raise remainCurrentTime and rockOnMoveSpeed for item types 5 and 6.
	/// </summary>
	private int specialTargetMaxValue;
	private int baloonDokuroMaxValue;
	private float ojamaCloudAppearTime;
	private float remainCurrentTime;
	private float rockOnMoveSpeed;

	/// <summary>
	/// Creates the item canvas once, before Start, and keeps it hidden until OpenItemCanvas shows
	/// it.
	/// </summary>
	void Awake() {
		GameObject itemCanvasPrefab = ResourceCache.Load("Common/ItemCanvas");
		itemCanvas = Instantiate (itemCanvasPrefab, Vector2.zero, Quaternion.identity);
		itemCanvas.SetActive (false);
	}
	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<AudioPlay>.Instance.SetAudio(clip);
		AllGameDifinition.setArcheryInfo();
		_setPassPoint();
		_setDefaultPoint();
		_setTotalGamePoint();
		playCount = 1;
		archeryPoint = 0.0f;
		totalPoint = 0;
		targetLength = 2.5f;
		getPointLimitX = 2.5f;
		getPointLimitY = 2.5f;

		// Round 1 uses the full-size target placed at (1, 1).
		targetNormal.transform.position = new Vector3(1f, 1f);
		targetObj = targetNormal;

		GameObject mainCameraObj = GameObject.Find("Main Camera");
		mainCamera = mainCameraObj.GetComponent<Camera>();

		remainCurrentTime = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetArcheryRemainTime();
		specialTargetMaxValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetSpecialTargetMaxValue();
		baloonDokuroMaxValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetBaloonDokuroMaxValue();
		ojamaCloudAppearTime = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetOjamaCloudAppearTime();
		rockOnMoveSpeed = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetRockOnMoveSpeed();

		// On the first visit the skip toggle is hidden and the shown flag is stored, so the
		// description must play through once; later visits can skip it.
		if (PlayerPrefs.GetInt(Constants.howToPlayShownArchery, 0) == 0) {
			DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownArchery, 1);
		} else {
			DescriptionSkipToggle.gameObject.SetActive(true);
		}
		DescriptionCanvas.gameObject.SetActive(true);
	}

	public int GetSpecialTargetMaxValue() {
		return specialTargetMaxValue;
	}

	public int GetBaloonDokuroMaxValue() {
		return baloonDokuroMaxValue;
	}

	public float GetOjamaCloudAppearTime() {
		return ojamaCloudAppearTime;
	}

	public float GetRemainCurrentTime() {
		return remainCurrentTime;
	}

	public float GetRockOnMoveSpeed() {
		return rockOnMoveSpeed;
	}

	/// <summary>
	/// Shows the how-to-play panel, with the skip toggle hidden on the first run under the running
	/// key, and appends its close to mySequence. After a 2-second interval the camera tween starts
	/// and ends at (0, 0, -10), so it acts as a 9-second wait. Only then do the panel parts shrink
	/// over 1 second and the start buttons appear.
	/// </summary>
	private void _moveCamera() {
		GameObject mainCameraObj = GameObject.Find("Main Camera");

		if (PlayerPrefs.GetInt(Constants.howToPlayShownRunning, 0) == 0) {
			DescriptionSkipToggle.gameObject.SetActive(false);
			PlayerPrefs.SetInt(Constants.howToPlayShownRunning, 1);
		} else {
			DescriptionSkipToggle.gameObject.SetActive(true);
		}
		// Description canvas setting
		DescriptionCanvas.GetComponent<RectTransform>().position = new Vector2(960, 540);
		DescriptionCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
		DescriptionCanvas.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		DescriptionCanvas.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
		DescriptionCanvas.gameObject.SetActive(true);

		Debug.Log("1111");

		DescriptionCanvas.transform.Find("GameObject").GetComponent<ArcheryHowToPlay>().StartHowToPlay();
		mainCameraObj.transform.position = new Vector3(0, 0, -10);

		mySequence
			.AppendInterval(2)
			.Append(mainCameraObj.transform.DOMove(new Vector3(0f, 0f, -10), 9f, false).OnComplete(() =>
			{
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
				// The start buttons appear at once, while the panel is still shrinking; only
				// hiding the panel waits for the scale tween.
				ButtonCanvas.gameObject.SetActive(true);
			}));
	}

	/// <summary>
	/// Coroutine form of the same close. After 5 seconds it shrinks the description parts to 0.01
	/// over 1 second, hides the panel when the last tween ends and shows the start buttons.
	/// </summary>
	private IEnumerator moveCameraToStart() {
		yield return new WaitForSeconds(5f);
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
		ButtonCanvas.gameObject.SetActive(true);
	}

	/// <summary>
	/// Acts only while the skip toggle is on, then turns the toggle back off so the next opening
	/// starts unchecked. Closing during play returns to the pause canvas. The first close instead
	/// shows the start buttons and marks the game as playing, which sends later closes to pause.
	/// </summary>
	public void SkipDescription() {
		if (!DescriptionSkipToggle.isOn) {
			return;
		}
		DescriptionSkipToggle.isOn = false;
		DescriptionCanvas.gameObject.SetActive(false);
		DescriptionCanvas.transform.Find("GameObject").GetComponent<ArcheryHowToPlay>().EndDescription();
		if (isMainGamePlaying) {
			PauseCanvas.gameObject.SetActive(true);
		} else {
			ButtonCanvas.gameObject.SetActive(true);
			isMainGamePlaying = true;
		}
	}

	public void OpenDescription(){
		//HowToPlayは有効化(OnEnable)で開始
		DescriptionCanvas.gameObject.SetActive(true);
	}

	/// <summary>
	/// Item types 5 and 6 add 1 or 2 seconds and divide the aiming speed by 0.95 or 0.85. With a
	/// speed of 1.0, type 6 gives about 1.18. The start buttons then give way to the RockOnCanvas.
	/// </summary>
	public void GameStart() {
		if (AllGameDifinition.gameItemType == 5) {
			Debug.Log("game item type 4 silver");
			remainCurrentTime += 1f;
			rockOnMoveSpeed = rockOnMoveSpeed / 0.95f;
		} else if (AllGameDifinition.gameItemType == 6) {
			Debug.Log("game item type 5 gold");
			remainCurrentTime += 2f;
			rockOnMoveSpeed = rockOnMoveSpeed / 0.85f;
		}
		ButtonCanvas.gameObject.SetActive(false);
		RockOnCanvas.gameObject.SetActive(true);
	}

	/// <summary>
	/// Advances to the next round and rebuilds it. Because playCount jumps from 6 to 8 and from 9
	/// to 12, the rounds played are 1, 2, 3, 4, 5, 8 and 12.
	/// </summary>
	public void NextPlay() {
		playCount++;
		archeryPoint = 0.0f;
		pointText.text = string.Empty;
		isOjamaHit = false;
		nextButton.gameObject.SetActive(false);
		RockOnCanvas.gameObject.SetActive(true);		
		RockOnCanvas.transform.Find("RockOnMainImage").GetComponent<ArcheryRockOnMove>().RetryGame();
		// These are reset before the switch because the mini-target cases halve them and
		// _getArcheryPoint shifts the limits by the target centre.
		targetLength = 2.5f;
		getPointLimitX = 2.5f;
		getPointLimitY = 2.5f;
		if (playCount == 6) {
			playCount = 8;
		}
		if (playCount == 9) {
			playCount = 12;
		}
		switch(playCount) {
		// Half-size static target at 40% of the screen's left-edge x and 10% of its top y. With a
		// left edge at -8 and a top at 4.5 it sits at (-3.2, 0.45).
		case 2:
			targetLength /= 2f;
			getPointLimitX /= 2f;
			getPointLimitY /= 2f;
			isMiniTarget = true;
			targetNormal.SetActive(true);
			targetNormal.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
			targetNormal.transform.position = new Vector3((getScreenTopLeft().x * 0.4f), getScreenTopLeft().y * 0.1f);
			targetObj = targetNormal;
			targetEnemy.SetActive(false);
			break;
		// Same half-size target, now moving as enemy type 1; enemy keeps this component so
		// ThrowArrow can stop it.
		case 3:
			targetLength /= 2f;
			getPointLimitX /= 2f;
			getPointLimitY /= 2f;
			isMiniTarget = true;
			targetNormal.SetActive(true);
			targetObj = targetNormal;
			enemy = targetNormal.GetComponent<ArcheryEnemyMove>();
			enemy.SetEnemyType(1);
			enemy.SetMoving(true);
			isEnemyMove = true;
			targetEnemy.SetActive(false);
			break;
		// Moves as type 2 through the same component, so the enemy field set in round 3 still
		// refers to it for ThrowArrow.
		case 4:
			targetLength /= 2f;
			getPointLimitX /= 2f;
			getPointLimitY /= 2f;
			isMiniTarget = true;
			targetNormal.SetActive(true);
			targetObj = targetNormal;
			targetNormal.GetComponent<ArcheryEnemyMove>().SetEnemyType(2);
			targetNormal.GetComponent<ArcheryEnemyMove>().SetMoving(true);
			isEnemyMove = true;
			targetEnemy.SetActive(false);
			break;
		// Half-size static target again, with the cloud shown; ThrowArrow hides the cloud when the
		// arrow is thrown.
		case 5:
			OjamaCloud.SetActive(true);
			targetLength /= 2f;
			getPointLimitX /= 2f;
			getPointLimitY /= 2f;
			isMiniTarget = true;
			targetNormal.SetActive(true);
			targetNormal.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
			targetNormal.transform.position = new Vector3((getScreenTopLeft().x) * 0.4f, (getScreenTopLeft().y * 0.1f));
			targetObj = targetNormal;
			targetEnemy.SetActive(false);
			isEnemyMove = false;
			break;
		// No target. The rising items are shown, and RandomUpItem launches one every 0.5 seconds
		// after a 0.5-second delay.
		case 8:
			targetNormal.SetActive(false);
			isMiniTarget = false;
			randoUpCanvas.gameObject.SetActive(true);
			InvokeRepeating("RandomUpItem", 0.5f, 0.5f);
			break;
		// Final round: the rising-item canvas is hidden and the apple people are started.
		// FinishThrow ends the game after this round.
		case 12:
			randoUpCanvas.gameObject.SetActive(false);
			targetNormal.SetActive(false);
			isMiniTarget = false;
			applePeopleCanvas.gameObject.SetActive(true);
			applePeople.GetComponent<ArcheryItemHitTrigger>().StartApplePeople(true);
			break;
		}
		Debug.Log("playCount : " + playCount);
		Debug.Log("get point : " + getPointLimitX + ", " + getPointLimitY);
	}

	/// <summary>
	/// Pushes the next item with a random angle of 30 to 150 degrees and a force of 100 to 300. At
	/// 90 degrees and 200 the force is (0, 200); at 30 degrees x is about 0.87 times the power.
	/// After the last item, CancelInvoke stops every pending Invoke on this component.
	/// </summary>
	private void RandomUpItem() {
		Vector3 force = Vector3.zero;
		float angle = Random.Range(30.0f, 150.0f);
		float power = Random.Range(100.0f, 300.0f);
		force.x = Mathf.Cos(Mathf.Deg2Rad * angle) * power;
		force.y = Mathf.Sin(Mathf.Deg2Rad * angle) * power;
		randomUpList[randomItemCount].GetComponent<Rigidbody2D>().AddForce(force);
		randomItemCount++;
		if (randomItemCount >= randomUpList.Length) {
			CancelInvoke();
		}
	}
	/// <summary>
	/// Rolls a wind direction of 0 to 360 degrees and a power of 0.5 to 3.0. It rotates the
	/// direction image, shows the power with an " m" suffix and hands both values to the
	/// RockOnMainImage.
	/// </summary>
	private void _windActive() {
		// arrow wind effect
		windDirection = Random.Range(0.0f, 360.0f);
		windPower = Random.Range(0.5f, 3.0f);
		windDireImage.transform.rotation = Quaternion.Euler(0, 0, windDirection);
		windPowerText.text = windPower + " m";
		windObj.gameObject.SetActive(true);
		RockOnCanvas.transform.Find("RockOnMainImage").GetComponent<ArcheryRockOnMove>().SetWindInfo(windDirection, windPower);
	}

	/// <summary>
	/// On a throw, stops the moving target, plays the throw sound, hides the wind display and
	/// handles the current round. In item rounds it stops the items and copies the hit score from
	/// rockOnHitTrigger into archeryPoint, where _getArcheryPoint picks it up. Finally it opens
	/// ThrowArrowCanvas and starts the throw.
	/// </summary>
	public void ThrowArrow(Vector3 hitPos, bool enable = true) {
		Debug.Log("throw arrow : " + Time.time);
		if (isEnemyMove) {
			enemy.SetMoving(false);
		}
		// sound
		SingletonMonoBehaviour<AudioSePlay>.Instance.SetExplosionAudioSource(throwAudioClip);

		windObj.gameObject.SetActive(false);
		// target type ojama
		if (playCount == 5 || playCount == 6) {
			OjamaCloud.SetActive(false);
		} else if (playCount == 7) {
			OjamaNurikabe.SetActive(false);
		} else if (playCount == 8) {
			foreach (GameObject item in randomUpList) {
				item.GetComponent<ArcheryItemHitTrigger>().StopItem();
			}
			archeryPoint = rockOnHitTrigger.GetHitStatus();
			Debug.Log("baloon point : " + archeryPoint);
		} else if (playCount == 9) {
			foreach (GameObject obj in BaloonList) {
				obj.GetComponent<ArcheryItemHitTrigger>().StopBaloon();
			}
			archeryPoint = rockOnHitTrigger.GetHitStatus();
			Debug.Log("baloon point : " + archeryPoint);
		} else if (playCount == 7 || playCount == 12) {
			if (playCount == 12) {
				// item drop
				applePeople.GetComponent<ArcheryItemHitTrigger>().StartApplePeople(false);
			}
			archeryPoint = rockOnHitTrigger.GetHitStatus();
			if (archeryPoint == 0) {
				isOjamaHit = true;
			}
		} else if (playCount == 10) {
			if (enable) {
				hitPosition = hitPos;
				archeryPoint = rockOnHitTrigger.GetHitStatus();
				Debug.Log("baloon point : " + archeryPoint);
			} else {
				archeryPoint = 0f;
			}
		} else if (playCount == 11) {
			enemy.SetMoving(false);
		}
		ThrowArrowCanvas.gameObject.SetActive(true);
		ThrowArrowCanvas.GetComponent<ArcheryThrow>().StartThrow();
	}

	/// <summary>
	/// The setter keeps totalPointText in step, so the DOTween in FinishThrow shows the total
	/// counting up.
	/// </summary>
	public int Number
	{
		get{ return totalPoint; }
		set{ 
			totalPoint = value; 
			totalPointText.text = totalPoint.ToString();
		}
	}

	/// <summary>
	/// Shows the shot's points and counts totalPoint up by currentPoint over archeryScoreCountTime.
	/// It grows a large "P" label from 0.01 to twice size over archeryScoreShowTime. When the label
	/// finishes, it clears the round's objects and then either shows the next button or, from round
	/// 12 on, settles the best score and the stage result.
	/// </summary>
	public void FinishThrow() {
		pointText.text = currentPoint.ToString();
		DOTween.To(() => Number, (x)=> Number = x, totalPoint + currentPoint, Constants.archeryScoreCountTime);
		ThrowArrowCanvas.gameObject.SetActive(false);
		pointBigText.GetComponent<RectTransform>().localScale = new Vector3(0.01f, 0.01f, 0);
		pointBigText.text = currentPoint.ToString() + " P";
		pointBigText.GetComponent<RectTransform>().DOScale(new Vector3(2f, 2f), Constants.archeryScoreShowTime).OnComplete(()=>{
			pointBigText.text = string.Empty;
			pointBigText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
			_unSetItemObject();
			// _setBestScore reads totalPoint, which holds the full sum only once the count tween
			// has run for archeryScoreCountTime.
			if (playCount >= 12) {
				_setBestScore();
			} else{
				nextButton.gameObject.SetActive(true);	
			}
		});
	}

	/// <summary>
	/// Hides the objects of the round just played; rounds 1 to 5 and round 12 hide nothing here.
	/// </summary>
	private void _unSetItemObject() {
		switch (playCount) {
			case 7:
				targetNormal.SetActive(false);
				break;
			case 8:
				foreach (GameObject item in PresentBoxList) {
					item.SetActive(false);
				}
				break;
			case 9:
				foreach (GameObject baloon in BaloonList) {
					baloon.SetActive(false);
				}
				break;
			case 10:
				Ruret.SetActive(false);
				break;
			case 11:
				targetEnemy.SetActive(false);
				break;
			case 12:
				break;
		}
	}

	/// <summary>
	/// Takes the angle from the roulette centre to the stored hit position, subtracts the
	/// roulette's rotation and wraps negative results into 0 to 360. The quarters pay 300, 150, 500
	/// and 0. A hit at 45 degrees with rotation 90 gives -45, wrapped to 315, and scores 0; with
	/// rotation 0 it stays 45 and scores 300. Results of exactly 0, 90, 180 or 270 fall through to
	/// 0.
	/// </summary>
	public float GetRuretPoint(float rotation) {
		Debug.Log("rotation : " + rotation);
		Debug.Log("Hit pos : " + hitPosition);
		Debug.Log("ruret pos : " + Ruret.GetComponent<RectTransform>().position);

		float dx = hitPosition.x - Ruret.GetComponent<RectTransform>().position.x;
		float dy = hitPosition.y - Ruret.GetComponent<RectTransform>().position.y;

		// After conversion the angle runs from -180 to 180 degrees, counter-clockwise from the
		// positive x axis.
		float rad = Mathf.Atan2(dy, dx);
		float degree = rad * Mathf.Rad2Deg;
		Debug.Log("rad : " + degree);

		float fixDegree = degree - rotation;
		Debug.Log("fix rad : " + fixDegree);
		if (fixDegree < 0) {
			fixDegree = 360 - Mathf.Abs(fixDegree);
		}
		Debug.Log("fix rad2 : " + fixDegree);
		if (fixDegree > 0f && fixDegree < 90f) {
			Debug.Log("300P");
			return 300f;
		} else if (fixDegree > 90f && fixDegree < 180f) {
			Debug.Log("150P");
			return 150f;
		} else if (fixDegree > 180f && fixDegree < 270f) {
			Debug.Log("500P");
			return 500f;
		} else if (fixDegree > 270f && fixDegree < 360f) {
			return 0f;
		}
		return 0f;
	}

	/// <summary>
	/// Closes the RockOnCanvas and fixes the shot's score in currentPoint. Mini targets multiply by
	/// 4, and in target rounds a score of 480 or more gets 100 extra. A dead-centre mini hit gives
	/// 125, times 4 is 500, plus 100 is 600.
	/// </summary>
	public void DisableRockOnImage(Vector3 hitPos, bool enable = true) {
		RockOnCanvas.gameObject.SetActive(false);
		if (!isOjamaHit && enable) {
			archeryPoint = _getArcheryPoint(hitPos);
			if (isMiniTarget) {
				Debug.Log("mini target point up");
				archeryPoint *= 4f;
			}
		} else {
			archeryPoint = 0.0f;
		}
		if (playCount != 8 && playCount != 9 && playCount != 10 && playCount != 12) { 
			if (archeryPoint >= 480f) {
				archeryPoint += 100f;
			}
		}
		Debug.Log("point : " + archeryPoint);
		// The cast truncates, so 237.9 becomes 237.
		currentPoint = (int)archeryPoint;
	}

	/// <summary>
	/// Item rounds return the archeryPoint that ThrowArrow set. Otherwise the hit must lie in a
	/// square of side 2 × targetLength around the target centre. Each axis scores targetLength
	/// minus the distance on that axis, and their average times 100 is the score, doubled when the
	/// average exceeds 2. With targetLength 2.5 and offsets 0.3 and 0.2, the axes give 2.2 and 2.3,
	/// averaging 2.25; that is 225, doubled to 450.
	/// </summary>
	private float _getArcheryPoint(Vector3 hitPos) {
		if (playCount == 8 || playCount == 9 || playCount == 10 || playCount == 12) {
			return archeryPoint;
		}
		targetPos = targetObj.transform.position;
		// The limits are shifted in place, so this must run only once per round; NextPlay resets
		// them.
		getPointLimitX += targetPos.x;
		getPointLimitY += targetPos.y;
		// The upper bounds are centre + targetLength and the lower bounds centre - targetLength.
		if (hitPos.x > getPointLimitX || hitPos.y > getPointLimitY || 
			hitPos.x < (getPointLimitX - targetLength * 2) || hitPos.y < (getPointLimitY - targetLength * 2)) {
			Debug.Log("point zero...");
			return 0;
		}
		float x = targetLength - Mathf.Abs(targetPos.x - hitPos.x);
		float y = targetLength - Mathf.Abs(targetPos.y - hitPos.y);
		float score = ((x + y) / 2) * 100;
		// Only a full-size target can pass this threshold, because on a mini target the average is
		// at most 1.25.
		if (((x + y) / 2) > 2f) {
			score *= 2;
		}
		return score;
	}

	/// <summary>
	/// A total strictly above the stored best shows the banner, stores the total with
	/// PlayerPrefs.SetInt and sets isBestUpdate, which _setTotalPoint later reads for the ranking
	/// send. The stage outcome is judged afterwards.
	/// </summary>
	private void _setBestScore() {
		if (bestScore < totalPoint) {
			Debug.Log("running best update");
			bestScoreUpdateText.gameObject.SetActive(true);
			bestScoreUpdateText.text = "BEST SCORE !";
			isBestUpdate = true;
			PlayerPrefs.SetInt(Constants.archeryBestScoreKey, totalPoint);
		}
		_judgeNextStage();
	}
	/// <summary>
	/// Training runs skip the result-point calculation, so resultPoint stays 0 there. Passing needs
	/// a total strictly above the pass point: the stage then completes with the pass, result and
	/// point strings set, and otherwise ends in game over.
	/// </summary>
	private void _judgeNextStage() {
		if (!AllGameDifinition.trainingFlag) {
			_setTotalPoint();
		}
		if (totalPoint > AllGameDifinition.passPoint) {
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.UnlockNextGame(Constants.rankingTypeArchery);
			AllGameDifinition.passString = AllGameDifinition.passPoint.ToString() + " P";
			AllGameDifinition.resultString = totalPoint.ToString() + " P";
			AllGameDifinition.pointString = resultPoint.ToString() + " P";
			GetComponent<StageController>().StageComplete(AllGameDifinition.playList[0], 4f, false);			
			if (AllGameDifinition.isDecathlon) {
				GetComponent<StageController>().SetDecathlonScore(AllGameDifinition.playList[0], resultPoint);
			}
		} else {
			GetComponent<StageController>().GameOver(AllGameDifinition.playList[0], 4f);
		}
	}

	/// <summary>
	/// Converts the total into result points: integer division by 60 from 4800 up and by 100 below,
	/// plus a difficulty bonus of 400/600/900, or 300/500/800 in a decathlon. At difficulty 1, 4800
	/// gives 80 + 600 = 680 while 4799 gives 47 + 600 = 647. Other difficulty values add 0.
	/// </summary>
	private void _setTotalPoint() {
		int difficultyValue = 0;
		if (!AllGameDifinition.isDecathlon) {
			if (AllGameDifinition.difficulty == 0) {
				difficultyValue = 400;
			} else if (AllGameDifinition.difficulty == 1) {
				difficultyValue = 600;
			} else if (AllGameDifinition.difficulty == 2) {
				difficultyValue = 900;
			}
		} else {
			if (AllGameDifinition.difficulty == 0) {
				difficultyValue = 300;
			} else if (AllGameDifinition.difficulty == 1) {
				difficultyValue = 500;
			} else if (AllGameDifinition.difficulty == 2) {
				difficultyValue = 800;
			}
		}

		if (totalPoint >= 4800) {
			resultPoint = totalPoint / 60;
		} else {
			resultPoint = totalPoint / 100;
		}
		resultPoint += difficultyValue;

		// This must run before the ranking send, because _setDecathlonTotalPoint sets
		// isDecathlonBestUpdate.
		if (AllGameDifinition.isDecathlon) {
			_setDecathlonTotalPoint();
		} else {
			SingletonMonoBehaviour<SetPlayerStatus>.Instance.SetExp(resultPoint);
		}

		// ranking send
		string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
		// A score that did not improve is sent as 0 in its slot.
		if (isBestUpdate && isDecathlonBestUpdate) {
			if (userName != null) {
				Debug.Log("ranking send double");
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, totalPoint, AllGameDifinition.totalPoint);
			}
		} else if (isBestUpdate) {
			if (userName != null) {
				Debug.Log("ranking send single");
				SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, totalPoint, 0f);
			}
		} else if (isDecathlonBestUpdate) {
			SingletonMonoBehaviour<RankingManager>.Instance.setRankingData(userName, AllGameDifinition.rankingKeyName, 0f, AllGameDifinition.totalPoint);
		}
	}

	/// <summary>
	/// Adds this event's result points to the decathlon total. Only on the last event, when
	/// playListCurrentNum equals playListCount, is the total compared with the stored best for a 3,
	/// 5 or 12 event list and saved if higher. Other list lengths compare against 0 and can set
	/// isDecathlonBestUpdate but store nothing. The position always advances.
	/// </summary>
	private void _setDecathlonTotalPoint() {
		AllGameDifinition.totalPoint += resultPoint;
		int playListCount = AllGameDifinition.playListCount;
		Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playListCurrentNum);
		Debug.Log("_setDecathlonTotalPoint " + playListCount);
		Debug.Log("_setDecathlonTotalPoint " + AllGameDifinition.playList[0]);
		if (AllGameDifinition.playListCurrentNum == playListCount) {
			int totalBestScore = 0;
			if (playListCount == 3) {
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			} else if (playListCount == 5) {
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			} else if (playListCount == 12) {
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}
				
			if (AllGameDifinition.totalPoint > totalBestScore) {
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
		AllGameDifinition.playListCurrentNum++;
	}

	/// <summary>
	/// In a decathlon, shows the running total and the stored best for the list length; outside
	/// one, hides all four decathlon labels.
	/// </summary>
	private void _setTotalGamePoint() {
		if (AllGameDifinition.isDecathlon) {
			decathlonTotalPointText.text = AllGameDifinition.totalPoint.ToString() + " P";

			// best score
			int totalBestScore = 0;
			if (AllGameDifinition.playListCount == 3) {
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonThreeBestScoreKey, 0);
			} else if (AllGameDifinition.playListCount == 5) {
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonFiveBestScoreKey, 0);
			} else if (AllGameDifinition.playListCount == 12) {
				totalBestScore = PlayerPrefs.GetInt(Constants.decathlonAllBestScoreKey, 0);
			}
			decathlonTotalBestPointText.text = totalBestScore.ToString() + " P";
		} else {
			decathlonTotalPointTitleText.gameObject.SetActive(false);
			decathlonTotalPointText.gameObject.SetActive(false);
			decathlonTotalBestPointTitleText.gameObject.SetActive(false);
			decathlonTotalBestPointText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Loads the best archery score into bestScore, which _setBestScore later compares against, and
	/// shows it beside the pass point.
	/// </summary>
	private void _setPassPoint() {
		passPointText.text = AllGameDifinition.passPoint.ToString();
		bestScore = LoadHighScore(Constants.archeryBestScoreKey);
		bestPointText.text = bestScore.ToString();
	}
	/// <summary>
	/// Hides the start, aiming and next controls and shows "-" until points exist.
	/// </summary>
	private void _setDefaultPoint() {
		RockOnCanvas.gameObject.SetActive(false);
		ButtonCanvas.gameObject.SetActive(false);
		nextButton.gameObject.SetActive(false);
		pointText.text = "-";
		totalPointText.text = "-";
		bestScoreUpdateText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Unlike the SetInt calls elsewhere, this also calls PlayerPrefs.Save to write to disk at
	/// once.
	/// </summary>
	void SaveHighScore(string key, int score) {
		Debug.Log("Save : key : " + key + "  score : " + score);
		PlayerPrefs.SetInt(key, score);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns 0 when no score was saved under key.
	/// </summary>
	int LoadHighScore(string key) {
		return PlayerPrefs.GetInt(key, 0);
	}
	
	/// <summary>
	/// Converts screen (0, 0), the bottom-left corner, to world space and mirrors y, which gives
	/// the top edge when the camera view is centred on y = 0.
	/// </summary>
	private Vector3 getScreenTopLeft() {
		var result = mainCamera.ScreenToWorldPoint(Vector3.zero);
		result.Scale(new Vector3(1, -1, 1));
		return result;
	}
	
	/// <summary>
	/// Same for screen (width, height), the top-right corner, mirrored to the bottom edge.
	/// </summary>
	private Vector3 getScreenBottomRight() {
		var result = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		result.Scale(new Vector3(1, -1, 1));
		return result;
	}

	/// <summary>
	/// Shows the item canvas created in Awake.
	/// </summary>
	public void OpenItemCanvas() {
		itemCanvas.SetActive(true);
	}
}
