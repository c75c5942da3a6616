/*
 * Moves a kicked ball at speed 10 along a direction given in degrees and can bend it toward a
 * second direction. SoccerBallKick supplies the launch direction, the release direction and the
 * start and end points. The first MoveSoccerBall call fixes the heading and tells the game
 * controller which side the kick went. The end call sets a per-frame turn that Update applies over
 * 20 frames. SetEndPosition turns how far the swipe travelled upward into a goal depth for the
 * controller.
 */
using UnityEngine;
using System.Collections;

public class SoccerBall : MonoBehaviour {
	public SoccerGameController gameController;

	private Vector2 velocity;
	private Rigidbody2D rd;
	private Camera mainCamera;
	private Vector2 startPos;
	private Vector3 beforePos;
	private Vector2 orbitPos;
	private Vector2 afterPos;
	private float endPosDiff;
	private bool isStart;
	private bool isMoving;
	private float firstDirection;
	private float endDirection;
	private float addDirection;
	private int ballCurveType;

	// Use this for initialization
	void Start () {
		rd = GetComponent <Rigidbody2D>();
		GameObject camera = GameObject.Find ("Main Camera");
		mainCamera = camera.GetComponent<Camera>();
		endPosDiff = 8.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (isStart == true) 
		{
			// The heading always advances. Once it passes endDirection, the early return keeps the
			// last velocity. Example: first 90 and end 70 give a step of -1, so the ball reaches
			// 70 on the 20th frame and holds it.
			firstDirection += addDirection;
			if (ballCurveType == 1) 
			{ // 右回転
				if (firstDirection < endDirection) 
				{
					return;	
				}
			} 
			else if (ballCurveType == 2) 
			{ // 左回転
				if (firstDirection > endDirection) 
				{
					return;	
				}
			}
			velocity.x = Mathf.Cos (Mathf.PI / 180 * firstDirection) * 10.0f;
			velocity.y = Mathf.Sin (Mathf.PI / 180 * firstDirection) * 10.0f;
			rd.velocity = velocity;
		}
	}

	public void ResetBall ()
	{
		startPos = Vector2.zero;
		beforePos = Vector3.zero;
		orbitPos = Vector2.zero;
		afterPos = Vector2.zero;
		isStart = false;
		isMoving = false;
		firstDirection = 0.0f;
		endDirection = 0.0f;
		addDirection = 0.0f;
	}

	public void MoveSoccerBall (float direction ,bool isFirst = false , bool isEnd = false)
	{
		if (isFirst == true) 
		{
			Debug.Log ("first dire : " + direction);
			isMoving = true;
			int direType = 3;
			// Kicks within 5 degrees of straight up, or outside 0–180, count as centre (type 3).
			if (direction > 0.0f && direction < 85.0f) 
			{
				Debug.Log ("right");
				direType = 1;
			} 
			else if (direction > 95.0f && direction < 180.0f) 
			{
				Debug.Log ("left");
				direType = 2;
			} 
			else 
			{
				Debug.Log ("center");
			}
			gameController.StartBallMove (direType);
			firstDirection = direction;
			velocity.x = Mathf.Cos( Mathf.PI/180 * direction) * 10.0f;
			velocity.y = Mathf.Sin( Mathf.PI/180 * direction) * 10.0f;
			rd.velocity = velocity;
		} 
		else if (isEnd == true) 
		{
			Debug.Log ("end dire : " + direction);
			if (isMoving == false) 
			{
				return;	
			}
			// A release angle of zero or below is replaced by 10 degrees.
			if (direction <= 0.0f) 
			{
				direction = 10.0f;
			}
			endDirection = direction;
			// The gap is split into 20 equal per-frame steps. A positive step turns
			// counter-clockwise (type 2), and zero or negative counts as type 1.
			addDirection = (endDirection - firstDirection) / 20.0f;
			if (addDirection > 0.0f) 
			{ // 左回転
				ballCurveType = 2;
			} 
			else 
			{ // 右回転
				ballCurveType = 1;
			}
			isStart = true;
		}
	}

	IEnumerator DelayMoveSoccerBall(Vector3 flickPos)
	{
		yield return new WaitForSeconds (0.2f);
		orbitPos = new Vector2 (flickPos.x * 3.0f, flickPos.y + endPosDiff);
	}

	public void SetStartPosition (Vector2 pos)
	{
		startPos = pos;
	}

	public void SetEndPosition ( Vector2 endPos) 
	{ // 終了位置が奥に行っているほどボールが止まる位置が後ろになる。
		afterPos = endPos;
		// Vertical swipe length in world units. Below 1 gives FORE at 70% of the top edge, 1 to
		// under 3 gives MIDDLE at 80%, and over 3 gives BACK at 90%.
		float distance = endPos.y - startPos.y;
		Debug.Log ("distance :" + distance);
		float setPos = getScreenTopLeft ().y * 0.9f;
		if (distance < 1.0f) 
		{
			setPos = getScreenTopLeft ().y * 0.7f;
			gameController.SetGoalType (SoccerGameController.GoalType.FORE);
		} 
		else if (distance >= 1.0f && distance < 3.0f) 
		{
			setPos = getScreenTopLeft ().y * 0.8f;
			gameController.SetGoalType (SoccerGameController.GoalType.MIDDLE);
		} 
		else if (distance > 3.0f) 
		{
			setPos = getScreenTopLeft ().y * 0.9f;
			gameController.SetGoalType (SoccerGameController.GoalType.BACK);
		}
		endPosDiff = setPos - endPos.y;
		Debug.Log ("endPosDiff :" + endPosDiff);
	}

	public void GetGoal () 
	{
		isStart = false;
		// Turning off simulation freezes the ball where it is.
		rd.simulated = false;
	}

	public void HitKeeper ()
	{
		isStart = false;
		rd.AddForce (Vector2.down * 1000);
	}
	
	private Vector3 getScreenTopLeft()
	{
		// Screen (0,0) is the bottom-left corner. Negating its world y gives the top edge when the
		// camera is centred vertically on y = 0. For example, (-3, -5) becomes (-3, 5).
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
