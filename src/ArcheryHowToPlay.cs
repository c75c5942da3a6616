/*
 * Plays a scripted tutorial animation for the aiming controls. Enabling the object sets a
 * localized hint in howToTextSub and schedules BeginHowTo one second later. From there, DOTween
 * OnComplete callbacks and Invoker delays chain the steps: yubiObj moves to onTapPos, then to
 * target1 and target2, while rockOnImage follows to target1 and then to targetObj, and the hint
 * text changes along the way. When the last tween finishes it sets arrowMoving, and Update then
 * pushes the arrow right until it leaves the screen. EndDescription and _setDefaultPos reset the
 * shared objects, so the sequence can run again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArcheryHowToPlay : MonoBehaviour {

	public Toggle DescriptionSkipToggle;
	public GameObject yubiObj;
	public GameObject targetObj;
	public GameObject targetHitImage;
	public GameObject rockOnImage;
	public GameObject onTapPos;
	public GameObject tapDefaultPos;
	public GameObject rockOnImageDefaultPos;
	public GameObject arrow;
	public GameObject arrowBackImage;
	private Vector2 arrowPos;
	private Image yubiImage;
	public GameObject target1;
	public GameObject target2;
	public Text howToTextSub;

	private Camera mainCamera;

	private bool arrowMoving;
	private float arrowMovingValue;

	// Use this for initialization
	void Start () {
		GameObject mainCameraObj = GameObject.Find ("Main Camera");
		mainCamera = mainCameraObj.GetComponent<Camera> ();
		yubiImage = yubiObj.gameObject.GetComponent<Image>();

		// Arrow step per Update call is one fortieth of the visible width. For example, a view 10
		// world units wide gives 0.25 units per frame, so the arrow crosses in about 40 frames.
		arrowMovingValue = (getScreenBottomRight().x - getScreenTopLeft().x) / 40f;
	}
	
	// Update is called once per frame
	void Update () {
		if (arrowMoving) {
			arrowPos.x += arrowMovingValue;
			arrow.transform.position = arrowPos;
			// Once the arrow passes the right screen edge, the demo counts as a hit: the result
			// image and the skip toggle appear and the pointer visuals hide.
			if (getScreenBottomRight().x < arrowPos.x) {
				targetHitImage.SetActive (true);
				arrow.SetActive (false);
				arrowBackImage.SetActive (false);
				rockOnImage.SetActive (false);
				yubiObj.SetActive (false);
				arrowMoving = false;
				DescriptionSkipToggle.gameObject.SetActive (true);
			}
		}
	}

	private void OnEnable() {
		StartHowToPlay();
	}

	public void StartHowToPlay(){
		Debug.Log ("StartHowToPlay");
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString ("照準をタップしたまま移動します");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("移动攻击瞄准");
		} else {
			howToTextSub.text = "Tap on the aim and move.";
		}

		// BeginHowTo runs after a one-second delay, so the hint text is shown before any motion
		// starts.
		Invoker.InvokeDelayed (BeginHowTo, 1f);
	}

	public void EndDescription() {
		arrowMoving = false;
		arrow.SetActive (false);
		arrowBackImage.SetActive (false);
		// _setDefaultPos also clears arrowMoving and hides the arrow, so the lines above only
		// matter if it changes.
		_setDefaultPos ();
	}

	void _setDefaultPos() {
		yubiObj.transform.position = tapDefaultPos.transform.position;
		yubiObj.transform.Find ("OnScreen").gameObject.SetActive (false);
		targetHitImage.SetActive (false);
		arrow.SetActive (false);
		arrowBackImage.SetActive (false);
		rockOnImage.SetActive (true);
		yubiObj.SetActive (true);
		arrowMoving = false;
		rockOnImage.transform.position = rockOnImageDefaultPos.transform.position;
		
	}

	void BeginHowTo() {
		// The delayed callbacks still fire after the tutorial is hidden. Checking the parent's
		// activeSelf stops the chain instead of animating hidden objects.
		if (!this.transform.parent.gameObject.activeSelf) {
			return;
		}

		_setDefaultPos ();
		// Parks the arrow at 1.2 times the left edge x, outside the view when that x is negative.
		arrow.transform.position = new Vector2(getScreenTopLeft().x * 1.2f, 0);
		yubiObj.transform.DOLocalMove (onTapPos.transform.localPosition, 1.5f).OnComplete (() => {
			yubiObj.transform.DOScale(new Vector3(0.7f, 0.7f, 1f), 0.2f);
			DOTween.ToAlpha(() => yubiImage.color, (color) => yubiImage.color = color, 255f, 0.2f);
			yubiObj.transform.Find ("OnScreen").gameObject.SetActive (true);
			// YubiMoveToTarget fires at 1 s and RockOnMoveToTarget at 1.5 s, so the pointer starts
			// moving before the aim image follows it.
			Invoker.InvokeDelayed (YubiMoveToTarget, 1f);
			Invoker.InvokeDelayed (RockOnMoveToTarget, 1.5f);
		});
	}

	void YubiMoveToTarget() {
		if (!this.transform.parent.gameObject.activeSelf) {
			return;
		}

		yubiObj.transform.DOMove (target1.transform.position, 1.5f).OnComplete (() => {
			yubiObj.transform.DOMove (target2.transform.position, 1f);
			// Starts the final aim move half a second into the one-second move toward target2.
			Invoker.InvokeDelayed (RockOnMoveToTarget2, 0.5f);
		});
	}

	void RockOnMoveToTarget() {
		if (!this.transform.parent.gameObject.activeSelf) {
			return;
		}

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString ("照準を的に合わせましょう");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("让我们密切关注");
		} else {
			howToTextSub.text = "Let's aim closely.";
		}

		rockOnImage.transform.DOMove (target1.transform.position, 2f);
	}

	void RockOnMoveToTarget2() {
		if (!this.transform.parent.gameObject.activeSelf) {
			return;
		}

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString ("照準を離すと矢が放たれます");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("当你释放目标时，箭头被释放");
		} else {
			howToTextSub.text = "When you release the aim, arrows are released.";
		}

		rockOnImage.transform.DOMove (targetObj.transform.position, 1f).OnComplete (() => {
			yubiObj.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).OnComplete(() => {
				arrowBackImage.SetActive(true);
				// The y coordinate is half the difference of the flipped corner values. World
				// bounds from -5 to 5 give (5 - (-5)) / 2 = 5.
				arrowPos = new Vector3(getScreenTopLeft().x, (getScreenTopLeft().y - getScreenBottomRight().y) / 2, 0);
				arrow.transform.position = arrowPos;
				arrow.SetActive(true);
				// Update reads this flag and advances the arrow from here on.
				arrowMoving = true;
			});
			DOTween.ToAlpha(() => yubiImage.color, (color) => yubiImage.color = color, 0.5f, 0.2f);
			yubiObj.transform.Find ("OnScreen").gameObject.SetActive (false);
		});
	}

	/// <summary>
	/// Screen pixel (0,0) maps to the camera's bottom-left world point; its y sign is flipped
	/// before returning.
	/// </summary>
	private Vector3 getScreenTopLeft() {
		Vector3 topLeft = mainCamera.ScreenToWorldPoint(Vector3.zero);
		topLeft.Scale(new Vector3(1f, -1f, 1f));
		return topLeft;
	}

	/// <summary>
	/// Screen pixel (width, height) maps to the top-right world point; y is negated the same way as
	/// in getScreenTopLeft.
	/// </summary>
	private Vector3 getScreenBottomRight() {
		Vector3 bottomRight = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		bottomRight.Scale(new Vector3(1f, -1f, 1f));
		return bottomRight;
	}
}
