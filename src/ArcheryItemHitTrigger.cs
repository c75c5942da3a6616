/*
 * Drives one target item of the archery game, with behaviour chosen by the integer itemType.
 * OnEnable reads tuning values from the ArcheryGameController2 on the object tagged GameController
 * and sets up each type's motion. Type 1 fades in and shakes. Type 2 wanders using random physics
 * velocities and is pushed back inside a box. Type 3 tweens upward. Types 4 and 6 hop sideways at
 * random. Type 5 spins. Type 10 flies in a straight line after StartApplePeople. FixedUpdate
 * advances the per-step motion for types 2, 5 and 10, and GetItemPoint converts a hit into a
 * score. The Stop methods freeze motion when play ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArcheryItemHitTrigger : MonoBehaviour {
	public int itemType;
	public bool isGoldBaloon;
	public GameObject dokuroImage;
	public Sprite specialPresentImage;
	private bool isSpecialPresent;

	private Camera mainCamera;

	private float maxLimitX;
	private float minLimitX;

	private float maxLimitY;
	private float minLimitY;

	private float moveSpeed1;
	private float moveSpeed2;

	private bool isMoving;
	private bool isMovingDown;

	private bool isRotating;
	private float rotateValue;
	private RectTransform rect;
	private Vector3 itemPos;
	private float itemPosY;

	private Rigidbody2D rgbd;
	private float speed;

	private float limitSpeed;
	private bool isLimitMoving;
	private float direction;

	private float limitTop;
	private float limitBottom;
	private float limitRight;
	private float limitLeft;

	private Sequence mySequence;

	private ArcheryGameController2 gameController;
	private int specialTargetMaxValue;
	private int baloonDokuroMaxValue;

	private float ojamaCloudAppearTime;

	//apple
	private bool isAppleStart;
	private Vector3 appleStartPos;
	private Vector3 appleEndPos;
	private float appleRad;
	private Vector2 applePos;
	private bool isAppleHit;
	private Coroutine punchCoroutine;

	void FixedUpdate () {
		if (itemType == 5 && isRotating) {
			// Adds 8 degrees per physics step, which is 400 degrees per second at Unity's default
			// 0.02 s fixed step. GetItemPoint later reads the final angle.
			rotateValue += 8;
			rect.rotation = Quaternion.Euler (0, 0, rotateValue);
		}

		if (itemType == 2) {
			_moveOjamaNurikabe ();
		}

		if (isAppleStart && itemType == 10) {
			_moveScreenHorizontal ();
		}
	}

	public void StartApplePeople(bool flag = true) {
		if (!flag) {
			isAppleStart = false;
			return;
		}
		// Passing false only stops the flight; the start and end points are kept.
		applePos = this.transform.position;
		isAppleStart = true;
		Debug.Log ("apple : " + this.transform.position);
		Debug.Log ("right : " + getScreenBottomRightForCanvas ());
		Debug.Log ("left : " + getScreenTopLeftForCanvas ());

		appleStartPos.x = this.transform.position.x;
		// Start and end heights are drawn between the bottom edge and 80% of the top edge. The end
		// x is 1.2 times the left edge x.
		appleStartPos.y = Random.Range (getScreenBottomRightForCanvas ().y, getScreenTopLeftForCanvas ().y * 0.8f);
		appleEndPos.x = getScreenTopLeftForCanvas ().x * 1.2f;
		appleEndPos.y = Random.Range (getScreenBottomRightForCanvas ().y, getScreenTopLeftForCanvas ().y * 0.8f);
		// Heading from start to end in radians. A start of (5, 0) and an end of (-6, 0) give pi,
		// so each step moves x by -0.05.
		appleRad = Mathf.Atan2 (appleEndPos.y - appleStartPos.y, appleEndPos.x - appleStartPos.x);
		applePos = appleStartPos;

		Debug.Log ("start pos : " + appleStartPos);
		Debug.Log ("end pos : " + appleEndPos);
	}

	private void _moveScreenHorizontal() {
		// Moves a fixed 0.05 world units per physics step along appleRad and never stops on its
		// own.
		applePos.x += 0.05f * Mathf.Cos(appleRad);
		applePos.y += 0.05f * Mathf.Sin(appleRad);
		this.transform.position = applePos;
	}

	private void _moveOjamaNurikabe() {
		if (!isMoving) {
			return;
		}

		// Checks left, right, top and bottom in that order and corrects only the first violated
		// side per step. The velocity is aimed back inward at limitSpeed: 0 degrees is +x, 90 is
		// +y, 180 is -x and 270 is -y.
		if (rect.localPosition.x < limitLeft) {
			direction = 0;
			limitMove (direction, limitSpeed);
		} else if (rect.localPosition.x > limitRight) {
			direction = 180;
			limitMove (direction, limitSpeed);
		} else if (rect.localPosition.y > limitTop) {
			direction = 270;
			limitMove (direction, limitSpeed);
		} else if (rect.localPosition.y < limitBottom) {
			direction = 90;
			limitMove (direction, limitSpeed);
		} else {
			// Clearing isLimitMoving once the item is back inside the box lets MoveEnemy pick
			// random velocities again.
			isLimitMoving = false;
		}
	}

	IEnumerator MoveEnemy() {
		while (true) {
			// Every 0.8 s, unless a boundary correction is active, gives the body a new random
			// direction and a speed whose range depends on AllGameDifinition.difficulty.
			yield return new WaitForSeconds (0.8f);
			if (!isLimitMoving && isMoving) {
				// These locals shadow the direction and speed fields, so the fields are left
				// unchanged.
				float direction = Random.Range (1f, 360f);
				float speed;

				if (AllGameDifinition.difficulty == 0) {
					speed = Random.Range (3f, 10f);
				} else if (AllGameDifinition.difficulty == 1) {
					speed = Random.Range (4f, 11f);
				} else if (AllGameDifinition.difficulty == 2) {
					speed = Random.Range (6f, 13f);
				} else {
					speed = Random.Range (3f, 10f);
				}

				Vector2 velocity;
				velocity.x = Mathf.Cos (Mathf.PI / 180 * direction) * speed;
				velocity.y = Mathf.Sin (Mathf.PI / 180 * direction) * speed;
				rgbd.velocity = velocity;
			}
		}
	}

	private void limitMove(float direction, float speed) {
		isLimitMoving = true;

		Vector2 velocity;
		velocity.x = Mathf.Cos (Mathf.PI / 180 * direction) * speed;
		velocity.y = Mathf.Sin (Mathf.PI / 180 * direction) * speed;
		rgbd.velocity = velocity;
	}

	private void OnEnable() {
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag ("GameController");
		gameController = gameControllerObj.GetComponent<ArcheryGameController2> ();

		GameObject mainCameraObj = GameObject.Find ("Main Camera");
		mainCamera = mainCameraObj.GetComponent<Camera> ();

		specialTargetMaxValue = gameController.GetSpecialTargetMaxValue ();
		baloonDokuroMaxValue = gameController.GetBaloonDokuroMaxValue ();
		ojamaCloudAppearTime = gameController.GetOjamaCloudAppearTime ();

		rect = this.GetComponent<RectTransform> ();
		// Stop methods clear isMoving; MoveEnemy and MovePunchPosition both read it.
		isMoving = true;

		//OjamaCloud
		if (itemType == 1) {
			this.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0);
			Image img = this.GetComponent<Image> ();
			// Alpha goes from 0 to 1 over the controller's ojamaCloudAppearTime.
			DOTween.ToAlpha(()=> img.color, (color)=> img.color = color, 1f, ojamaCloudAppearTime);
			rect.DOShakePosition (20f, 10f, 10, 180f, false, false);
		}

		//OjamaNurikabe
		if (itemType == 2) {
			rgbd = this.GetComponent<Rigidbody2D> ();
			speed = 5f;
			limitSpeed = speed * 2f;

			// The wander box is 40% of the scaled screen extents, compared against
			// rect.localPosition rather than world position.
			limitTop = getScreenTopLeft().y * 0.4f;
			limitBottom = getScreenBottomRight().y * 0.4f;
			limitRight = getScreenBottomRight().x * 0.4f;
			limitLeft = getScreenTopLeft().x * 0.4f;
			StartCoroutine (MoveEnemy ());
		}

		//Baloon
		if (itemType == 3) {
			// The integer Random.Range excludes its maximum, so 5 can come up only when
			// specialTargetMaxValue is above 5. A maximum of 11 draws 1 to 10, a 1 in 10 chance.
			if (Random.Range(1, specialTargetMaxValue) == 5) {
				this.GetComponent<Image> ().sprite = specialPresentImage;
				isSpecialPresent = true;
			}

			maxLimitY = getScreenTopLeft().y * 1.3f;
			mySequence = DOTween.Sequence ();
			// Floats up to 1.3 times the top edge over 15 seconds.
			mySequence.Append (rect.DOLocalMoveY (maxLimitY, 15f, false));
		}

		//Dart board
		if (itemType == 4) {
			rgbd = this.GetComponent<Rigidbody2D> ();
			maxLimitX = getScreenBottomRight().x * 0.3f;

			mySequence = DOTween.Sequence ();
			punchCoroutine = StartCoroutine (MovePunchPosition ());
		}

		//Item ruret
		if (itemType == 5) {
			isRotating = true;
		}

		//Baloon dokuro
		if (itemType == 6) {
			rgbd = this.GetComponent<Rigidbody2D> ();
			maxLimitX = getScreenBottomRight().x * 0.3f;
			mySequence = DOTween.Sequence ();
			punchCoroutine = StartCoroutine (MovePunchPosition ());
		}

		//hurdle, mushroom, arrow down
		if (itemType == 7 || itemType == 8 || itemType == 9) {
			rgbd = this.GetComponent<Rigidbody2D> ();
		}
	}

	IEnumerator MovePunchPosition() {
		while (true) {
			if (!isMoving) {
				break;
			}
			// Each hop moves 10% to 60% of the right-edge x. Random.Range(1, 3) yields 1 or 2, so
			// left and right are equally likely.
			maxLimitX = getScreenBottomRight().x * Random.Range(0.1f, 0.6f);
			float time = Random.Range (0.8f, 1.8f);
			if (Random.Range(1, 3) == 1) {
				maxLimitX = rect.localPosition.x + maxLimitX;
			} else {
				maxLimitX = rect.localPosition.x - maxLimitX;
			}
			mySequence = DOTween.Sequence ();
			mySequence.Append (rect.DOLocalMoveX (maxLimitX, time, false));
			if (isMoving) {
				mySequence.Play ();
			} else {
				mySequence.Pause ();
			}
			// Waits exactly as long as the tween, so hops run back to back. The loop ends at the
			// first check after isMoving is cleared.
			yield return new WaitForSeconds(time);
		}
		yield break;
	}

	public void StopBaloon() {
		Debug.Log ("stop baloon : " + Time.time);
		isMoving = false;
		if (punchCoroutine != null) {
			StopCoroutine (punchCoroutine);
		}
		// Kills the current hop or rise tween; the coroutine above has already been stopped, so it
		// cannot start another.
		mySequence.Kill ();
		if (rgbd) {
			rgbd.simulated = false;
		}
	}

	public void StopItem() {
		if (rgbd != null) {
			rgbd.simulated = false;
		} else {
			this.GetComponent<Rigidbody2D> ().simulated = false;
		}
	}

	public void StopRotate() {
		isRotating = false;
	}

	/// <summary>
	/// Scoring is checked in priority order: special present 1000, gold balloon 500 to 900, the
	/// roulette angle via the controller, and then per-type ranges. The float ranges include both
	/// ends, and any type not listed scores 300 to 500.
	/// </summary>
	public float GetItemPoint() {
		Debug.Log ("get item point : " + itemType);
		if (isSpecialPresent) {
			return 1000f;
		}
		if (isGoldBaloon) {
			return Random.Range (500f, 900f);
		}
		if (itemType == 5) {
			isRotating = false;
			return _getRuretPoint ();
		}
		if (itemType == 4 || itemType == 6) {
			// A roll of 1 from 1 to baloonDokuroMaxValue - 1 shows dokuroImage growing from zero
			// scale over 5 s and scores 0. A maximum of 5 gives a 1 in 4 chance.
			if (Random.Range (1, baloonDokuroMaxValue) == 1) {
				dokuroImage.GetComponent<RectTransform>().localScale = new Vector3 (0, 0);
				dokuroImage.transform.position = this.transform.position;
				dokuroImage.SetActive (true);
				dokuroImage.GetComponent<RectTransform> ().DOScale (new Vector3 (1f, 1f), 5f);
				return 0;
			}
		}
		if (itemType == 7) {
			return Random.Range (300f, 400);
		}
		if (itemType == 8) {
			return Random.Range (550f, 850f);
		}
		if (itemType == 9) {
			return Random.Range (0f, 750f);
		}
		if (itemType == 10) {
			// isAppleHit is set only while this item overlaps a Player-tagged collider, per the
			// trigger callbacks below.
			if (isAppleHit) {
				return Random.Range (400f, 700f);
			} else {
				return 0;
			}
		}

		return Random.Range (300f, 500f);
	}

	private float _getRuretPoint() {
		return gameController.GetRuretPoint (rect.rotation.eulerAngles.z);
	}

	void OnTriggerEnter2D(Collider2D other){
		if (itemType == 10) {
			if (other.tag == "Player") {
				isAppleHit = true;
				Debug.Log ("1######### : " + other.tag + " : " + other.name);
			}
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if (itemType == 10) {
			if (other.tag == "Player") {
				Debug.Log ("2######### : " + other.tag + " : " + other.name);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (itemType == 10) {
			if (other.tag == "Player") {
				isAppleHit = false;
				Debug.Log ("3######### : " + other.tag + " : " + other.name);
			}
		}
	}

	/// <summary>
	/// Scales the bottom-left world point by 107.99136 in x and -107.99136 in y; these values are
	/// compared with canvas local positions.
	/// </summary>
	private Vector3 getScreenTopLeft() {
		Vector3 topLeft = mainCamera.ScreenToWorldPoint(Vector3.zero);
		topLeft.Scale(new Vector3(107.99136f, -107.99136f, 1f));
		return topLeft;
	}

	private Vector3 getScreenBottomRight() {
		// Mirrors getScreenTopLeft through the origin instead of sampling the opposite screen
		// corner.
		return new Vector3 (0 - getScreenTopLeft ().x, 0 - getScreenTopLeft ().y, 0);
	}

	private Vector3 getScreenTopLeftForCanvas() {
		Vector3 topLeft = mainCamera.ScreenToWorldPoint(Vector3.zero);
		topLeft.Scale(new Vector3(1f, -1f, 1f));
		return topLeft;
	}

	private Vector3 getScreenBottomRightForCanvas() {
		Vector3 bottomRight = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		bottomRight.Scale(new Vector3(1f, -1f, 1f));
		return bottomRight;
	}
}
