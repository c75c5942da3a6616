/*
 * Reads a swipe on this UI element and turns it into a kick. Begin-drag records the start point.
 * The kick launches on the first drag event that reaches halfTrigger's height, provided the angle
 * from the start is 40–140 degrees. On release, the direction of the last stretch of the swipe
 * becomes the ball's curve target and the release point sets the goal depth. Angles are in degrees
 * from Atan2, so 90 is straight up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SoccerBallKick : MonoBehaviour , IBeginDragHandler , IDragHandler , IEndDragHandler
{
	public SoccerBall ball;

	private Camera mainCamera;
	private Vector3 worldPos;
	private float posX;
	private float posY;
	private Vector3 startPos;
	private float startPosY;
	private float direction;
	private Vector2 vec;
	private bool dragging;
	private bool firstDrag;
	private Vector2 dragBeforePos;
	private float goalPosY;
	private float minMovePosY;
	public GameObject halfTrigger;
	private bool isHalfOver;

	void Start ()
	{
		GameObject camera = GameObject.Find ("Main Camera");
		mainCamera = camera.GetComponent<Camera>();
		// With the camera centred on y = 0, the bottom-right helper's negated y is minus the top.
		// minMovePosY is then a tenth of screen height: a top of 5 gives 1.
		goalPosY = getScreenTopLeft().y * 0.9f;
		Debug.Log (goalPosY);
		minMovePosY = (getScreenTopLeft().y - getScreenBottomRight().y) / 10.0f;
	}

	public void ResetBallKick ()
	{
		worldPos = Vector3.zero;
		posX = 0.0f;
		posY = 0.0f;
		startPos = Vector3.zero;
		startPosY = 0.0f;
		direction = 0.0f;
		vec = Vector2.zero;
		dragging = false;
		firstDrag = false;
		dragBeforePos = Vector2.zero;
		goalPosY = 0.0f;
		minMovePosY = 0.0f;
		isHalfOver = false;
	}

	public void OnBeginDrag ( PointerEventData e ) 
	{ // タッチ開始
		RectTransformUtility.ScreenPointToWorldPointInRectangle (GetComponent<RectTransform>(), e.position, Camera.main,  out worldPos );
		Debug.Log ("start drag : " + worldPos);
		startPos = worldPos;
		startPosY = worldPos.y;
		ball.SetStartPosition (worldPos);
		// The start point also serves as the reference for the release direction until a kick
		// launches.
		dragBeforePos = worldPos;
	}
	
	public void OnDrag ( PointerEventData e ) 
	{ // タッチ中移動
		RectTransformUtility.ScreenPointToWorldPointInRectangle( GetComponent<RectTransform>(), e.position, Camera.main,  out worldPos );
		// Only the event that first reaches the line gets past this check. Every later event
		// returns because isHalfOver is already true, so the kick launches once per crossing.
		if (isHalfOver == false && worldPos.y >= halfTrigger.transform.position.y) 
		{
			isHalfOver = true;
		} 
		else 
		{
			return;	
		}
		posX = worldPos.x - startPos.x;
		posY = worldPos.y - startPos.y;
		vec = new Vector2 (posX , posY).normalized;
		// Example: start (0, -4) and current (1, -1) give vector (1, 3), about 71.6°. That is
		// accepted, and the ball counts it as a right-side kick.
		direction = Mathf.Atan2 (vec.y , vec.x) * Mathf.Rad2Deg ;
		if (direction < 40.0f || direction > 140.0f) 
		{
			// Clearing the flag lets a later drag event retry the launch with a better angle.
			isHalfOver = false;
			return;	
		}
		ball.MoveSoccerBall (direction , true);
		firstDrag = false;
		if (dragging == false) 
		{
			firstDrag = true;
		}
		dragging = true;
		// Stays at the launch point, because no later OnDrag gets this far.
		dragBeforePos = worldPos;
	}
	
	public void OnEndDrag ( PointerEventData e ) 
	{ // タッチ終了
		// A swipe that never launched the ball is ignored on release.
		if (dragging == false) 
		{
			return;	
		}
		RectTransformUtility.ScreenPointToWorldPointInRectangle (GetComponent<RectTransform>(), e.position, Camera.main,  out worldPos );
		posX = worldPos.x - dragBeforePos.x;
		posY = worldPos.y - dragBeforePos.y;
		float beforeDirection;
		vec = new Vector2 (posX , posY).normalized;
		// Angle of the stretch from the launch point to the release point. Example: launch at (1,
		// -1) and release at (0, 1) give about 116.6°. Against a 71.6° launch, that is a step of
		// +2.25 degrees per frame, curving counter-clockwise.
		beforeDirection = Mathf.Atan2 (vec.y , vec.x) * Mathf.Rad2Deg ;
		posX = worldPos.x - startPos.x;
		posY = worldPos.y - startPos.y;
		vec = new Vector2 (posX , posY).normalized;
		direction = Mathf.Atan2 (vec.y , vec.x) * Mathf.Rad2Deg ;
		// The overall start-to-release angle must be 30–150 degrees. Otherwise the ball keeps its
		// launch heading and the goal depth is not set.
		if (direction < 30.0f || direction > 150.0f) 
		{
			Debug.Log ("no direction2 : " + direction);
			return;
		}
		ball.MoveSoccerBall (beforeDirection ,false , true);
		ball.SetEndPosition (worldPos);
	}

	private Vector3 getScreenTopLeft()
	{
		Vector3 screenPos = mainCamera.ScreenToWorldPoint(Vector3.zero);
		screenPos.Scale (new Vector3(1, -1, 1));
		return screenPos;
	}

	private Vector3 getScreenBottomRight()
	{
		Vector3 screenPos = mainCamera.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height));
		screenPos.Scale (new Vector3(1, -1, 1));
		return screenPos;
	}
}
