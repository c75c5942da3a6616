/*
 * Drives a draggable aiming reticle whose Rigidbody2D velocity follows the pointer, with a
 * countdown that limits how long the aim can last. OnBeginDrag sets dragging, and OnDrag,
 * FixedUpdate and the wind coroutine do nothing until it is true. Releasing the drag, or the
 * countdown reaching zero, clears dragging, stops physics and reports to the tagged
 * GameController's ArcheryGameController2. Start reads the round time and move speed from that
 * controller and derives movement limits from the camera's view. RetryGame restores the start
 * position and turns physics back on for the next attempt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArcheryRockOnMove : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public GameObject rockOnTrigger;

	public GameObject hitImage;

	public GameObject hitEnemeyImage;

	public GameObject rockOnMoveObj;

	float moveSpeed;

	ArcheryGameController2 gameController;

	Vector2 startPos;

	Vector2 playStartPos;

	/// <summary>
	/// Latest pointer position in world space, written by the drag callbacks and read by
	/// FixedUpdate.
	/// </summary>
	Vector3 localPos;

	float posX;

	float posY;

	/// <summary>
	/// Pointer offset from the previous physics step, kept so an unchanged offset can be skipped.
	/// </summary>
	float posBeforeX;

	float posBeforeY;

	bool dragging;

	Vector2 dragBeforePos;
	Vector3 diffPosition;

	/// <summary>
	/// Heading in degrees; the velocity in each step uses the value left by the previous step.
	/// </summary>
	float direction;

	float beforeDirection;

	Vector2 moveVelocity;

	Rigidbody2D rd;

	Vector2 dragDirection;

	bool isWind;

	float windDirection;

	float windPower;

	Vector2 windV;

	Camera mainCamera;

	float maxLimitX;

	float minLimitX;

	float maxLimitY;

	float minLimitY;

	public Text remainTimeText;

	float remainCurrentTime;
	float remainTime;
	int remainIntTime; 

	bool isGameStart;

	bool isMinus;

	void Start ()
	{
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
		gameController = gameControllerObj.GetComponent<ArcheryGameController2>();
		remainCurrentTime = gameController.GetRemainCurrentTime();
		Debug.Log ("remainCurrentTime : " + remainCurrentTime );
		remainTime = remainCurrentTime;
		remainTimeText.text = ((int)remainCurrentTime).ToString ();
		startPos = transform.position;
		moveSpeed = gameController.GetRockOnMoveSpeed();
		rd = GetComponent<Rigidbody2D>();

		GameObject cameraObj = GameObject.Find( "Main Camera" );
		mainCamera = cameraObj.GetComponent<Camera>();

		// The camera edges are scaled by 0.9, so a camera centred on the origin with a half-height
		// of 5 gives Y limits of ±4.5.
		maxLimitX = getScreenBottomRight().x * 0.9f;
		minLimitX = getScreenTopLeft().x * 0.9f;
		maxLimitY = getScreenTopLeft().y * 0.9f;
		minLimitY = getScreenBottomRight().y * 0.9f;
		Debug.Log("max X : " + maxLimitX + " :Y: " + maxLimitY + " :min X : " + minLimitX + ":Y: " + minLimitY);
	}

	public void RetryGame ()
	{
		remainTime = remainCurrentTime;
		// The countdown restarts from the round value, but the text shows "-" until dragging
		// updates it.
		remainTimeText.text = "-";
		hitImage.gameObject.SetActive( false );
		transform.position = startPos;
		rd.simulated = true;
		isGameStart = false;
		dragging = false;
	}
	
	void FixedUpdate ()
	{
		if (!dragging) {
			return;
		}

		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		remainTime -= Time.deltaTime;
		remainIntTime = (int)remainTime;
		remainTimeText.text = remainIntTime.ToString();
		// The integer part hits 0 once less than one second is left, so the round ends when
		// remainTime drops below 1.
		if (remainIntTime <= 0) {
			if (!isGameStart || dragging) {
				Debug.Log ("time up");
				gameController.ThrowArrow(Vector3.zero, false);
				gameController.DisableRockOnImage(Vector3.zero, false);
				dragging = false;
				rd.simulated = false;
			}

		}

		// Each branch corrects one axis, moving the object to 0.9 of the limit (maxLimitX 9
		// becomes 8.1), and skips the velocity update for that step.
		if (rockOnMoveObj.transform.position.x < minLimitX) {
			rockOnMoveObj.transform.position = new Vector2(minLimitX * 0.9f, rockOnMoveObj.transform.position.y);
			return;
		} else if (rockOnMoveObj.transform.position.x > maxLimitX) {
			rockOnMoveObj.transform.position = new Vector2(maxLimitX * 0.9f ,rockOnMoveObj.transform.position.y );
			return;
		} else if (rockOnMoveObj.transform.position.y < minLimitY) {
			rockOnMoveObj.transform.position = new Vector2(rockOnMoveObj.transform.position.x, minLimitY * 0.9f );
			return;
		} else if (rockOnMoveObj.transform.position.y > maxLimitY) {
			rockOnMoveObj.transform.position = new Vector2(rockOnMoveObj.transform.position.x, maxLimitY * 0.9f );
			return;
		}
			// dragBeforePos is set only in OnBeginDrag, so this is the offset from where the drag
			// began, not from the last step.
			posX = localPos.x - dragBeforePos.x;
			posY = localPos.y - dragBeforePos.y;
		
			// With no change, the body keeps the velocity from the previous step.
			if (posX == posBeforeX && posY == posBeforeY) {
				return;
			}
			posBeforeX = posX;
			posBeforeY = posY;
			
		// Speed factor is the offset's |x|+|y| capped at 4, so an offset of (3,2) gives 5, which
		// is capped to 4.
		float velocity = Mathf.Abs(posX) + Mathf.Abs(posY);
		if (velocity > 4) {
			velocity = 4;
		}
		// LerpAngle takes the shorter arc, so headings of 170 and -170 average to 180 rather than
		// 0.
		float newDirection = Mathf.LerpAngle(direction, beforeDirection, 0.5f);
		moveVelocity.x = Mathf.Cos(Mathf.Deg2Rad * newDirection) * moveSpeed * velocity;
		moveVelocity.y = Mathf.Sin(Mathf.Deg2Rad * newDirection) * moveSpeed * velocity;
		rd.velocity = moveVelocity;
		beforeDirection = direction;
		dragDirection = new Vector2(posX, posY).normalized;
		float toDegree = Mathf.Atan2(dragDirection.y, dragDirection.x) * Mathf.Rad2Deg;
		// A jump of 180 degrees or more is cut to a third; with direction 170 and toDegree -170
		// the difference is 340, so the new direction is about -56.7.
		if (Mathf.Abs(direction - toDegree) >= 180f) {
			direction = toDegree / 3;
		} else {
			direction = toDegree;
		}
		if (direction == beforeDirection) {
			return;
		} 
	}
	
	/// <summary>
	/// OnEndDrag clears isWind, so this must be called again before each drag that should have
	/// wind.
	/// </summary>
	public void SetWindInfo( float windDirection , float windPower){
		isWind = true;
		this.windDirection = windDirection;
		this.windPower = windPower;
	}
	
	IEnumerator ArcheryWindMove()
	{
		while (dragging) {
			// Wind direction is in degrees, so a direction of 90 with power 2 gives (0,2); this
			// also overwrites the velocity that FixedUpdate sets.
			windV.x = Mathf.Cos(Mathf.Deg2Rad * windDirection) * windPower;
			windV.y = Mathf.Sin(Mathf.Deg2Rad * windDirection) * windPower;
			rd.velocity = windV;
			yield return new WaitForSeconds (.01f);
		}
	}
	
	public void OnBeginDrag (PointerEventData e)
	{
		RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(),e.position, Camera.main,out localPos);
		isGameStart = true;
		// playStartPos anchors OnDrag's target, and dragBeforePos anchors FixedUpdate's offset.
		playStartPos = localPos;
		dragBeforePos = localPos;
		direction = 0;
		beforeDirection = 0;
		dragging = true;
		if (isWind) {
			StartCoroutine (ArcheryWindMove ());
		}
	}
	
	public void OnDrag (PointerEventData e)
	{
		if (!dragging) {
			return;
		}
		
		RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(),e.position, Camera.main,out localPos);
		rockOnTrigger.GetComponent<ArcheryRockOnHitTrigger>().StopTrigger( false );

		// Each event moves only deltaTime/10 of the remaining distance, which is about 0.17% at 60
		// fps.
		transform.position = Vector2.Lerp( transform.position, (Vector2)localPos - playStartPos, Time.deltaTime / 10f );
	}
	
	public void OnEndDrag (PointerEventData e)
	{
		Debug.Log ("On end drag #####");
		if (!dragging) {
			return;
		}
		// The trigger's position is passed in as a screen point, and the resulting world point is
		// projected back to screen space for the throw and the hit marker.
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rockOnTrigger.GetComponent<RectTransform>(), rockOnTrigger.transform.position , Camera.main,out localPos);

		rockOnTrigger.GetComponent<ArcheryRockOnHitTrigger>().StopTrigger( true );
		Vector3 screenPos = Camera.main.WorldToScreenPoint(localPos);
		gameController.ThrowArrow( screenPos , true);
		isWind = false;

		// With dragging false, the wind coroutine's loop ends on its next pass.
		dragging = false;
		rd.simulated = false;

		StopCoroutine (ArcheryWindMove ());

// stop ui rockon
		Debug.Log ("hit pos : " + screenPos);
		hitImage.gameObject.SetActive( true );
		hitImage.transform.position = Camera.main.WorldToScreenPoint(localPos);
		gameController.DisableRockOnImage( screenPos , true);

	}

	Vector3 getScreenTopLeft()
	{
		// Screen pixel (0,0) is the bottom-left corner, and negating y mirrors it to the top edge
		// when the camera is centred on y=0.
		Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		pos.Scale(new Vector3(1, -1f, 1f));
		return pos;
	}
	
	Vector3 getScreenBottomRight()
	{
		Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		pos.Scale(new Vector3(1, -1f, 1f));
		return pos;
	}

}
