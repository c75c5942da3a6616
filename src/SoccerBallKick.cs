using UnityEngine;
using UnityEngine.EventSystems;

public class SoccerBallKick : MonoBehaviour , IBeginDragHandler , IDragHandler , IEndDragHandler
{
	public SoccerBall ball;

	private Camera mainCamera;
	private Vector3 localPos;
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
		goalPosY = getScreenTopLeft().y * 0.9f;
		Debug.Log (goalPosY);
		minMovePosY = (getScreenTopLeft().y - getScreenBottomRight().y) / 10.0f;
	}

	public void ResetBallKick ()
	{
		localPos = Vector3.zero;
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
		RectTransformUtility.ScreenPointToWorldPointInRectangle (GetComponent<RectTransform>(), e.position, Camera.main,  out localPos );
		Debug.Log ("start drag : " + localPos);
		startPos = localPos;
		startPosY = localPos.y;
		ball.SetStartPosition (localPos);
		dragBeforePos = localPos;
	}
	
	public void OnDrag ( PointerEventData e ) 
	{ // タッチ中移動
		RectTransformUtility.ScreenPointToWorldPointInRectangle( GetComponent<RectTransform>(), e.position, Camera.main,  out localPos );
		if (isHalfOver == false && localPos.y >= halfTrigger.transform.position.y) 
		{
			isHalfOver = true;
		} 
		else 
		{
			return;	
		}
		posX = localPos.x - startPos.x;
		posY = localPos.y - startPos.y;
		vec = new Vector2 (posX , posY).normalized;
		direction = Mathf.Atan2 (vec.y , vec.x) * Mathf.Rad2Deg ;
		if (direction < 40.0f || direction > 140.0f) 
		{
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
		dragBeforePos = localPos;
	}
	
	public void OnEndDrag ( PointerEventData e ) 
	{ // タッチ終了
		if (dragging == false) 
		{
			return;	
		}
		RectTransformUtility.ScreenPointToWorldPointInRectangle (GetComponent<RectTransform>(), e.position, Camera.main,  out localPos );
		posX = localPos.x - dragBeforePos.x;
		posY = localPos.y - dragBeforePos.y;
		float beforeDirection;
		vec = new Vector2 (posX , posY).normalized;
		beforeDirection = Mathf.Atan2 (vec.y , vec.x) * Mathf.Rad2Deg ;
		posX = localPos.x - startPos.x;
		posY = localPos.y - startPos.y;
		vec = new Vector2 (posX , posY).normalized;
		direction = Mathf.Atan2 (vec.y , vec.x) * Mathf.Rad2Deg ;
		if (direction < 30.0f || direction > 150.0f) 
		{
			Debug.Log ("no direction2 : " + direction);
			return;
		}
		ball.MoveSoccerBall (beforeDirection ,false , true);
		ball.SetEndPosition (localPos);
	}

	private Vector3 getScreenTopLeft()
	{
		Vector3 screenScale = mainCamera.ScreenToWorldPoint(Vector3.zero);
		screenScale.Scale (new Vector3(1, -1, 1));
		return screenScale;
	}

	private Vector3 getScreenBottomRight()
	{
		Vector3 screenScale = mainCamera.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height));
		screenScale.Scale (new Vector3(1, -1, 1));
		return screenScale;
	}
}
