/*
 * The long-jump how-to, after TrippleJumpHowToPlay, played inside the description canvas. Its
 * gauge and waits run on unscaled time; its tweens, on game time, hold still while the pause menu
 * has stopped the game. The angle gauge swings, the finger taps RUN
 * as it passes the middle (45 degrees), taps RUN repeatedly while the field scrolls, taps JUMP,
 * then taps again in the air for the extra push, and once the athlete lands the skip toggle
 * appears. EndDescription stops every pending step and puts the pieces back where they started.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LongJumpHowToPlay : MonoBehaviour {
	public Toggle DescriptionSkipToggle;

	public GameObject player;
	public GameObject yubiForRenda;
	public GameObject runButtonTop;
	public GameObject runButtonBottom;
	public GameObject jumpButtonTop;
	public GameObject jumpButtonBottom;
	public Text howToTextSub;

	public GameObject field;
	public GameObject fieldStartLine;
	/// <summary>
	/// Working copies of the field positions, moved each frame while the field scrolls and reset
	/// from the defaults.
	/// </summary>
	Vector2 fieldPos;
	Vector2 fieldStartLinePos;
	bool isFieldMoving;

	public Image circleGuage;
	bool guageDown;
	bool isGuageMoving;
	/// <summary>
	/// Armed when the gauge reaches the top and cleared at the first tap, so the run starts only
	/// once per descent.
	/// </summary>
	bool howToStart;

	/// <summary>
	/// Counts the finger moves during tapping; its parity picks the bottom or top of the RUN
	/// button.
	/// </summary>
	int rendaCount;

	// 初期位置
	Vector3 playerDefaultPos;
	Vector3 yubiDefaultPos;
	Vector2 fieldDefaultPos;
	Vector2 fieldStartLineDefaultPos;

	/// <summary>
	/// Captures the start positions once, before anything moves; SetDefaultPosition restores these
	/// on every restart.
	/// </summary>
	void Awake () {
		playerDefaultPos = player.transform.localPosition;
		yubiDefaultPos = yubiForRenda.transform.localPosition;
		fieldDefaultPos = field.transform.localPosition;
		fieldStartLineDefaultPos = fieldStartLine.transform.localPosition;
	}

	void Update () {
		if (isGuageMoving) {
			changeCircleGuage ();
		}

		if (isFieldMoving) {
			// The field moves left 400 units per real second on unscaled time; at 60 frames a
			// second that is about 6.7 units a frame.
			fieldPos.x -= Time.unscaledDeltaTime * 400f;
			fieldStartLinePos.x -= Time.unscaledDeltaTime * 400f;
			field.transform.localPosition = fieldPos;
			fieldStartLine.transform.localPosition = fieldStartLinePos;
		}
	}

	void OnEnable () {
		// Each time the object is enabled the demo restarts from the beginning.
		StartHowToPlay ();
	}

	public void StartHowToPlay(){
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			// Only Japanese and Simplified Chinese go through TextLocalizer; every other language
			// gets the English text written straight into the Text.
			howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("最初の一歩目でジャンプの角度が決まります");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("第一步确定跳跃的角度");
		} else {
			howToTextSub.text = "Determine the angle to jump in the first step.";
		}

		// BeginHowToPlay is a method group on this behaviour, so Invoker runs the one-second wait
		// as a coroutine here.
		Invoker.InvokeDelayed (BeginHowToPlay, 1.0f);
	}

	public void EndDescription(){
		// StopAllCoroutines cancels pending Invoker waits, which run as coroutines on this
		// behaviour. Tweens are not coroutines and keep running; most of their callbacks bail out
		// once the parent is inactive.
		StopAllCoroutines ();
		SetDefaultPosition ();
	}

	void SetDefaultPosition(){
		isGuageMoving = false;
		guageDown = false;
		howToStart = false;
		isFieldMoving = false;
		rendaCount = 0;
		circleGuage.fillAmount = 0;
		player.transform.localPosition = playerDefaultPos;
		yubiForRenda.transform.localPosition = yubiDefaultPos;
		field.transform.localPosition = fieldDefaultPos;
		fieldStartLine.transform.localPosition = fieldStartLineDefaultPos;
		fieldPos = fieldDefaultPos;
		fieldStartLinePos = fieldStartLineDefaultPos;
		player.GetComponent<Animator> ().SetBool ("run", false);
		player.GetComponent<Animator> ().SetBool ("jump", false);
	}

	void BeginHowToPlay(){
		// Resets first, so a restart always begins with the gauge empty and the pieces in their
		// start positions.
		SetDefaultPosition ();
		isGuageMoving = true;
	}

	/// <summary>
	/// The fill rises by real seconds, so 0 to 1 takes about one second. At the top one frame flips
	/// to falling and arms howToStart; about half a second of falling later the fill reaches 0.5,
	/// which is 45 degrees at gauge times 90, and RUN is tapped.
	/// </summary>
	void changeCircleGuage(){
		// 上がっていく途中
		if (!guageDown && circleGuage.fillAmount < 1.0f) {
			circleGuage.fillAmount += Time.unscaledDeltaTime;
		} else if (!guageDown) {
			// 一番上まで来たら下げる
			guageDown = true;
			howToStart = true;
		} else if (circleGuage.fillAmount > 0f) {
			circleGuage.fillAmount -= Time.unscaledDeltaTime;
			// 45度のところでスタート
			if (howToStart && circleGuage.fillAmount <= 0.5f) {
				howToStart = false;
				_tapRunButton ();
			}
		} else {
			guageDown = false;
		}
	}

	void _tapRunButton(){
		// Stopping the gauge here leaves its fill at about 0.5.
		isGuageMoving = false;
		yubiForRenda.transform.DOMove (runButtonTop.transform.position, 0.2f).OnComplete (() => {
			// If the description canvas was closed while the finger moved, the rest of the demo is
			// skipped.
			if (!transform.parent.gameObject.activeSelf) {
				return;
			}
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("ジャンプの開始位置まで加速しよう !");
			} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
				howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("让我们加速到跳跃的开始位置！");
			} else {
				howToTextSub.text = "Accelerate to the start line!";
			}
			player.GetComponent<Animator> ().SetBool ("run", true);
			isFieldMoving = true;
			Invoker.InvokeDelayed (MoveRendaButton, 0.2f);
		});
	}

	// RUNボタンの連打
	void MoveRendaButton(){
		// Counts 0 to 11 alternate bottom and top, 0.2 seconds apart, so tapping lasts about 2.4
		// seconds before the jump is scheduled.
		if (rendaCount % 2 == 0) {
			yubiForRenda.transform.DOMoveY (runButtonBottom.transform.position.y, 0.2f);
		} else {
			yubiForRenda.transform.DOMoveY (runButtonTop.transform.position.y, 0.2f);
		}
		rendaCount++;
		if (rendaCount < 12) {
			Invoker.InvokeDelayed (MoveRendaButton, 0.2f);
		} else {
			Invoker.InvokeDelayed (_tapJumpButton, 0.2f);
		}
	}

	void _tapJumpButton(){
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("ジャンプ開始位置の手前でジャンプボタンをタップしよう !");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("点击跳转开始位置前的跳转按钮！");
		} else {
			howToTextSub.text = "Jump in front of the start line!";
		}

		// The finger reaches JUMP in 0.3 seconds, presses up and back down in 0.2 seconds each,
		// and the athlete then rises 200 units over 0.6 seconds.
		yubiForRenda.transform.DOMove (jumpButtonBottom.transform.position, 0.3f).OnComplete (() => {
			if (!transform.parent.gameObject.activeSelf) {
				return;
			}
			yubiForRenda.transform.DOMoveY (jumpButtonTop.transform.position.y, 0.2f).OnComplete (() => {
				if (!transform.parent.gameObject.activeSelf) {
					return;
				}
				yubiForRenda.transform.DOMove (jumpButtonBottom.transform.position, 0.2f);
				player.GetComponent<Animator> ().SetBool ("run", false);
				player.GetComponent<Animator> ().SetBool ("jump", true);
				player.transform.DOLocalMoveY (playerDefaultPos.y + 200f, 0.6f).OnComplete (() => {
					if (!transform.parent.gameObject.activeSelf) {
						return;
					}
					_tapJumpUp ();
				});
			});
		});
	}

	// 空中でもう一度タップしてひと伸び
	void _tapJumpUp(){
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			howToTextSub.GetComponent<TextLocalizer> ().SetJapaneseString ("空中でもう一度タップするともうひと伸びするぞ");
		} else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			howToTextSub.GetComponent<TextLocalizer> ().SetChineseString ("在空中再点击一次，可以跳得更远");
		} else {
			howToTextSub.text = "Tap again in the air to jump further!";
		}

		yubiForRenda.transform.DOMoveY (jumpButtonTop.transform.position.y, 0.2f).OnComplete (() => {
			yubiForRenda.transform.DOMoveY (jumpButtonBottom.transform.position.y, 0.2f);
		});
		// The second push lifts him to 280 above the start over 0.4 seconds, then he falls back
		// over 0.8, so the whole flight takes about 1.8 seconds.
		player.transform.DOLocalMoveY (playerDefaultPos.y + 280f, 0.4f).OnComplete (() => {
			if (!transform.parent.gameObject.activeSelf) {
				return;
			}
			player.transform.DOLocalMoveY (playerDefaultPos.y, 0.8f).OnComplete (() => {
				if (!transform.parent.gameObject.activeSelf) {
					return;
				}
				// 着地
				isFieldMoving = false;
				player.GetComponent<Animator> ().SetBool ("jump", false);
				// The skip toggle appears only after a full demo run; SetDefaultPosition does not
				// hide it again.
				DescriptionSkipToggle.gameObject.SetActive (true);
			});
		});
	}
}
