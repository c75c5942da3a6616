/*
 * Runs a scripted triple-jump demo: the yubiForRenda object is tweened onto the on-screen buttons
 * while the field pieces scroll left and the player only moves up and down. StartHowToPlay sets
 * the first hint and, after two one-second waits, starts the circular gauge. When the gauge has
 * filled and then dropped to 0.7, the object moves to the run button, the field starts scrolling
 * and MoveRendaButton bounces the object. TrippleJumpHowToPlayTrigger then calls
 * JumpButtonMoveStart, which performs the first jump. Each later landing reaches OnTriggerEnter2D,
 * and the fourth landing ends the demo and shows the skip toggle. EndDescription puts state and
 * objects back so the demo can replay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrippleJumpHowToPlay : MonoBehaviour {
	public Toggle DescriptionSkipToggle;

	public GameObject player;
	public GameObject yubiForRenda;
	public GameObject runButtonTop;
	public GameObject runButtonBottom;
	public GameObject jumpButtonTop;
	public GameObject jumpButtonBottom;
	public Text howToTextSub;

	Vector3 yubiForRendaPos;
	public Text NiceText;
	public GameObject field;
	public GameObject fieldStartLine;
	public GameObject field2;
	public GameObject field3;
	public GameObject field4;
	/// <summary>
	/// Cached local positions of the field pieces. FixedUpdate changes these copies and writes them
	/// back, which also sets each z to 0 because they are Vector2.
	/// </summary>
	Vector2 fieldPos;
	Vector2 fieldStartLinePos;
	Vector2 fieldPos2;
	Vector2 fieldPos3;
	Vector2 fieldPos4;
	bool isFieldMoving;
	/// <summary>
	/// Scroll speed in local units per second: 400 while running, 750 after the first jump and 850
	/// after the third.
	/// </summary>
	float fieldSpeed;

	public Image circleGuage;
	/// <summary>
	/// Direction of the gauge. It is false while filling and true while emptying.
	/// </summary>
	bool guageDown;

	bool isGuageMoving;

	/// <summary>
	/// Set when the gauge reaches full and cleared the first time it drops to 0.7 or below, so the
	/// run step starts only once per fill.
	/// </summary>
	bool howToStart;

	bool isJumping;
	int jumpCount;

	/// <summary>
	/// Set once the landing tap animation has started for the current fall, so FixedUpdate does not
	/// restart it on every step below -150. JumpStart clears it for the next jump.
	/// </summary>
	bool isJustTiming;

	/// <summary>
	/// Handle to the endless bounce loop. JumpButtonMoveStart uses it to stop that loop.
	/// </summary>
	Coroutine MoveRendaButtonCrt;

	Rigidbody2D rgbd;

	// Use this for initialization
	void Start () {
		fieldPos = field.transform.localPosition;
		fieldStartLinePos = fieldStartLine.transform.localPosition;
		fieldPos2 = field2.transform.localPosition;
		fieldPos3 = field3.transform.localPosition;
		fieldPos4 = field4.transform.localPosition;

		// Same starting speed that EndDescription restores.
		fieldSpeed = 400f;
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step at speed 400,
	/// each piece moves 8 units per step, and the gauge changes by 0.02 per step.
	/// </summary>
	void FixedUpdate () {
		if (isGuageMoving) {
			changeCircleGuage ();
		}

		if (isFieldMoving) {
			fieldPos.x -= Time.deltaTime * fieldSpeed;
			fieldStartLinePos.x -= Time.deltaTime * fieldSpeed;
			fieldPos2.x -= Time.deltaTime * fieldSpeed;
			fieldPos3.x -= Time.deltaTime * fieldSpeed;
			fieldPos4.x -= Time.deltaTime * fieldSpeed;
			field.transform.localPosition = fieldPos;
			fieldStartLine.transform.localPosition = fieldStartLinePos;
			field2.transform.localPosition = fieldPos2;
			field3.transform.localPosition = fieldPos3;
			field4.transform.localPosition = fieldPos4;
		}

		// Only while one of the first three jumps is in flight, and only once per fall: crossing y
		// -150 plays the timed-tap demonstration.
		if (jumpCount < 3 && isJumping && isJustTiming == false) {
			if (player.transform.localPosition.y <= -150f) {
				_justTiming ();
				isJustTiming = true;
			}
		}
	}

	/// <summary>
	/// Japanese and Simplified Chinese go through TextLocalizer; every other language gets English
	/// text set directly.
	/// </summary>
	public void StartHowToPlay(){
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("最初の一歩目でジャンプの角度が決まります");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("第一步确定跳跃的角度");
		} else {
			howToTextSub.text = "Determine the angle to jump in the first step.";
		}

		StartCoroutine (BeginHowToPlay ());
	}
	/// <summary>
	/// World positions are written first and then read back into the cached local copies, so
	/// FixedUpdate resumes from the reset layout and not the scrolled one.
	/// </summary>
	public void EndDescription(){
		if (rgbd != null) {
			rgbd.velocity = Vector2.zero;
		}
		SetDefaultPosition ();
		jumpCount = 0;
		fieldSpeed = 400f;
		isJumping = false;
		isJustTiming = false;
		isGuageMoving = false;
		guageDown = false;
		isFieldMoving = false;
		howToStart = false;
		field.transform.position = new Vector3 (960f, 159f, 0);
		fieldStartLine.transform.position = new Vector3 (3450f, 159f, 0);
		field2.transform.position = new Vector3 (5540f, 159f, 0);
		field3.transform.position = new Vector3 (8030f, 159f, 0);
		field4.transform.position = new Vector3 (9985f, 159f, 0);
		fieldPos = field.transform.localPosition;
		fieldStartLinePos = fieldStartLine.transform.localPosition;
		fieldPos2 = field2.transform.localPosition;
		fieldPos3 = field3.transform.localPosition;
		fieldPos4 = field4.transform.localPosition;
		player.transform.position = new Vector3 (502f, 329.4f, 0f);
		yubiForRenda.transform.position = new Vector3 (1758f, 159f, 0f);
		circleGuage.fillAmount = 0;
	}
	/// <summary>
	/// Only clears velocity, and only once rgbd has been fetched in BeginHowToPlay. Before that it
	/// does nothing.
	/// </summary>
	void SetDefaultPosition(){
		if (rgbd != null) {
			rgbd.velocity = Vector2.zero;
		}
	}


	/// <summary>
	/// rgbd is fetched here, one second after start. Until then the null checks skip the velocity
	/// resets.
	/// </summary>
	IEnumerator BeginHowToPlay(){
		yield return new WaitForSeconds (1.0f);
		rgbd = player.GetComponent<Rigidbody2D> ();
		SetDefaultPosition ();
		StartCoroutine (MoveStart ());
	}
	IEnumerator MoveStart(){
		yield return new WaitForSeconds (1.0f);
		isGuageMoving = true;
	}

	IEnumerator RemoveHowToTextSub(){
		yield return new WaitForSeconds (2.0f);
		howToTextSub.text = string.Empty;
	}

	/// <summary>
	/// Called by TrippleJumpHowToPlayTrigger when the player enters its trigger. It ends the bounce
	/// loop before the jump button sequence.
	/// </summary>
	public void JumpButtonMoveStart(){
		StopCoroutine (MoveRendaButtonCrt);
		_TapJumpButton ();
	}

	/// <summary>
	/// Steps of 0.02 may not add up to exactly 1 or 0, but Image.fillAmount is clamped to 0..1, so
	/// the overshoot lands on the ends and the equality branches are reached. From 0, a full fill
	/// takes about 50 steps.
	/// </summary>
	void changeCircleGuage(){
		if (circleGuage.enabled == false) {
			circleGuage.enabled = true;
		}
		// 下がっていて、かつ規定値に達していないとき、％ゲージ・上がる
		if (!guageDown && circleGuage.fillAmount < 1.0f) {
			circleGuage.fillAmount += 0.02f;

		} else if (!guageDown && circleGuage.fillAmount == 1.0f) {
			// 下がっていて、規定値達成時、下げる
			guageDown = true;
			howToStart = true;
		} else if (guageDown && circleGuage.fillAmount > 0f) {
			// 上がっていて、規定値に達していないとき、％ゲージ、下がる
			circleGuage.fillAmount -= 0.02f;
			// Going down from 1.0, about 15 steps reach 0.7, and the run step fires once.
			if (howToStart && circleGuage.fillAmount <= 0.7f) {
				howToStart = false;
				_tapRunButton ();
			}

		} else if (guageDown && circleGuage.fillAmount == 0f) {
			// 上がっていて、規定値達成時、上げる
			guageDown = false;

		}
	}

	/// <summary>
	/// The gauge stops only when the tween finishes, so changeCircleGuage keeps running for those
	/// 0.2 s.
	/// </summary>
	void _tapRunButton(){
		yubiForRenda.transform.DOMove (runButtonTop.transform.position, 0.2f).OnComplete (() => {
			isGuageMoving = false;
			StartCoroutine (RendaRunButton ());
			player.GetComponent<Animator>().SetBool("run", true);
			isFieldMoving = true;
		});

	}

	/// <summary>
	/// Bouncing starts one second after the run begins, together with a hint that is cleared after
	/// two seconds.
	/// </summary>
	IEnumerator RendaRunButton(){
		yield return new WaitForSeconds (1.0f);
		// start moving renda button
		MoveRendaButtonCrt =  StartCoroutine (MoveRendaButton ());

		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("ジャンプの開始位置まで加速しよう !");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("让我们加速到跳跃的开始位置！");
		} else {
			howToTextSub.text = "Accelerate to the start line!";
		}
		StartCoroutine (RemoveHowToTextSub ());
	}

	/// <summary>
	/// Alternates the object between the top and bottom run buttons every 0.2 s, the same length as
	/// each tween, so each move finishes before the next begins. The loop never ends by itself.
	/// </summary>
	IEnumerator MoveRendaButton(){
		int count = 0;
		while(true){
			if(count % 2 == 0){
				yubiForRenda.transform.DOMoveY (runButtonTop.transform.position.y, 0.2f);
			}else{
				yubiForRenda.transform.DOMoveY (runButtonBottom.transform.position.y, 0.2f);
			}
			count++;
			yield return new WaitForSeconds (0.2f);
		}
	}

	/// <summary>
	/// Three chained tweens. The first jump happens only when the object reaches the top of the
	/// jump button: upward force 25000, jumpCount 1 and scroll speed 750.
	/// </summary>
	void _TapJumpButton(){
		Debug.Log ("tap jump button");
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("ジャンプ開始位置の手前でジャンプボタンをタップしよう !");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("点击跳转开始位置前的跳转按钮！");
		} else {
			howToTextSub.text = "Jump in front of the start line!";
		}
		StartCoroutine (RemoveHowToTextSub ());

		yubiForRenda.transform.DOMove (jumpButtonBottom.transform.position, 0.3f).OnComplete (() => {
			yubiForRenda.transform.DOLocalMoveY (jumpButtonTop.transform.localPosition.y, 0.3f).OnComplete (() => {
				yubiForRenda.transform.DOMove (jumpButtonBottom.transform.position, 0.2f);
				player.GetComponent<Animator>().SetBool("run", false);
				player.GetComponent<Rigidbody2D>().AddForce (Vector2.up * 25000f);
				jumpCount = 1;
				fieldSpeed = 750f;
				StartCoroutine (JumpStart ());
			});
		});
	}

	/// <summary>
	/// Called from FixedUpdate during a fall. The text is shown only after both tweens finish, and
	/// NiceText is hidden 0.5 s later.
	/// </summary>
	void _justTiming(){
		yubiForRenda.transform.DOMove (jumpButtonTop.transform.position, 0.2f).OnComplete (() => {
			yubiForRenda.transform.DOMove (jumpButtonBottom.transform.position, 0.2f).OnComplete (() => {
				NiceText.gameObject.SetActive (true);
				if (Application.systemLanguage == SystemLanguage.Japanese) {
					howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("着地のタイミングに合わせてタップするとパワーアップするぞ");
				} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
					howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("根据着陆的时机点按启动");
				} else {
					howToTextSub.text = "Tap on timing and the jumping power will rise!";
				}
				StartCoroutine (RemoveHowToTextSub ());
				StartCoroutine (RemoveNiceText ());

			});
		});
	}
	IEnumerator RemoveNiceText(){
		yield return new WaitForSeconds (0.5f);
		NiceText.gameObject.SetActive (false);
	}
	/// <summary>
	/// isJumping is first set 0.4 s after the first take-off and is not cleared until
	/// EndDescription, so landings are counted only from then on.
	/// </summary>
	IEnumerator JumpStart(){
		yield return new WaitForSeconds (0.4f);
		isJumping = true;
		isJustTiming = false;
	}

	/// <summary>
	/// Each landing pauses the scroll and increments jumpCount. TrippleJumping chooses what
	/// follows.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other){
		if (isJumping && other.tag == "Player") {
			Debug.Log ("chakuci !!!");
			isFieldMoving = false;
			jumpCount++;
			StartCoroutine (TrippleJumping ());
		}
	}

	/// <summary>
	/// After 0.2 s: count 2 gives another 25000 jump, count 3 gives a 35000 jump at scroll 850, and
	/// count 4, the landing after the third jump, stops the field and shows the skip toggle.
	/// </summary>
	IEnumerator TrippleJumping(){
		yield return new WaitForSeconds (0.2f);
		isFieldMoving = true;

		if (jumpCount == 3) {
			player.GetComponent<Rigidbody2D>().AddForce (Vector2.up * 35000f);
			fieldSpeed = 850f;
			StartCoroutine (JumpStart ());
		}else if(jumpCount < 3){
			player.GetComponent<Rigidbody2D>().AddForce (Vector2.up * 25000f);
			StartCoroutine (JumpStart ());
		}else if(jumpCount > 3){
			isFieldMoving = false;
			DescriptionSkipToggle.gameObject.SetActive (true);
		}
	}
}
