/*
 * A pooled flying target. Init picks a speed range from the difficulty, and SetTargetType launches
 * the target with a random velocity whose horizontal speed sets its score. The target returns to
 * the pool once it leaves a ±2000 local x band.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootingTarget : PoolableObject
{
	/// <summary>
	/// A value of 1 launches rightward. Any other value mirrors the horizontal velocity to the
	/// left.
	/// </summary>
	public int direction;
	
	public Text pointText;
	
	private GameObject gameController;
	
	private Rigidbody2D rgbd;
	
	private RectTransform rect;
	
	private int point;
	
	private bool isSpecialTarget;

	private float speedMin;
	private float speedMax;

	public override void Init ()
	{
		gameController = GameObject.FindGameObjectWithTag ("GameController");
		rgbd = GetComponent <Rigidbody2D>();
		rect = GetComponent <RectTransform>();
		speedMin = 10.0f;
		speedMax = 18.0f;
		// Difficulty 1 uses speeds 12–20 and difficulty 2 uses 13–23. Any other value keeps 10–18.
		if (AllGameDifinition.difficulty == 1) 
		{
			speedMin = 12.0f;
			speedMax = 20.0f;
		} 
		else if (AllGameDifinition.difficulty == 2)
		{
			speedMin = 13.0f;
			speedMax = 23.0f;
		}
		point = 0;
	}

	void Update ()
	{
		if (rect.localPosition.x < -2000 || rect.localPosition.x > 2000)
		{
			DestroyObj();
		}
	}

	private void _startTarget()
	{
		Debug.Log ("start target");
		var velocity = new Vector2();
		// Integer Range excludes its maximum, so the angle is 28–64 degrees.
		int direDeg = Random.Range(28,65);
		float speed = Random.Range (speedMin, speedMax);
		float height = Random.Range (3.0f , 7.0f);
		if (isSpecialTarget == true) 
		{
			speed = speed * 1.3f;
		}
		if(this.direction == 1){
			velocity.x = Mathf.Cos( Mathf.PI/180 * direDeg) * speed;
			velocity.y = Mathf.Sin( Mathf.PI/180 * direDeg) * height;
		}
		else{
			// Negating both the angle and the factors leaves y equal to sin(d)·height, so only x
			// is mirrored.
			velocity.x = Mathf.Cos( Mathf.PI/180 * -direDeg ) * -speed;
			velocity.y = Mathf.Sin( Mathf.PI/180 * -direDeg ) * -height;
		}
		rgbd.velocity = velocity;
		// Example: a 60° launch at speed 10 gives |vx| = 5 and 150 points. A special target at
		// speed 13 gives 6.5, so 195, doubled to 390.
		point = (int)(Mathf.Abs(rgbd.velocity.x) * 30);
		if (isSpecialTarget == true) 
		{
			point = point * 2;
		}
		Debug.Log ("point : " + point + " : " + isSpecialTarget);
	}
	
	public void DestroyObj()
	{
		ReturnToPool();
	}
	
	public int GetPoint()
	{
		// Reports the score to the game controller by message, and also returns it.
		gameController.SendMessage ("GetPoint" , point);
		return point;
	}

	public void SetTargetType (bool flag)
	{
		if (flag == true) 
		{
			isSpecialTarget = true;
		} 
		else 
		{
			isSpecialTarget = false;
		}
		// The flag must be set before launching, because _startTarget reads it for both speed and
		// score.
		_startTarget ();
	}
}
