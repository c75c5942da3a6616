/*
 * Controls the human runner: its walk to the start line, the reset after a false start, and its
 * finish poses, with FourRunningGameController calling the public methods. setStartPosition raises
 * the hand. StopHandUpAnimation then starts a scripted walk that FixedUpdate moves forward, and
 * StopStartAnimation ends the walk at x = -3 and sends CountDownStart to the object tagged
 * GameController. After a result, Update watches the Rigidbody2D and sets the final pose once the
 * body stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FourRunningPlayer : MonoBehaviour {

	TimeSpan doubleTap = new TimeSpan(0, 0, 0, 0, 20);
	
	enum GameStatus
	{
		ready,
		start,
		running,
		lose,
		win,
		end
	}		
	
	Rigidbody2D rgbd;
	Animator animator;

	GameObject gameController;

	public Slider PowerSlider;
	public Slider StaminaSlider;

	DateTime beforeClickTime;
	DateTime clickTime;
	TimeSpan clickTimeDiff;

	int clickTimeDiffInt;
	float powerValue;
	float staminaValue;

	bool isLastSpurt;
	
	GameStatus gameStatus;
	
	Vector3 startPos;
	bool startWalk;
	float startWalkPosX;

	int runClickCount;
	float runPower;
	DateTime firstTouchTime;

	// Use this for initialization
	void Start () {

		gameStatus = GameStatus.ready;
		
		// Found by tag at startup. StopStartAnimation relies on it to start the countdown.
		gameController = GameObject.FindGameObjectWithTag("GameController");
		rgbd = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
	
		staminaValue = 0;

		startPos = this.transform.position;
		startWalkPosX = this.transform.position.x;
	}

	// Update is called once per frame
	void Update () {
		// Same settling rule as the enemy, checked every frame. Any speed over 3 after a result
		// makes gravity 30 times stronger.
		if (gameStatus == GameStatus.win || gameStatus == GameStatus.lose) {
			if (rgbd.velocity.magnitude > 3) {
				rgbd.gravityScale = 30;
			} else if (rgbd.velocity.magnitude < 0) {
				rgbd.velocity = Vector2.zero;
			}
		}

		// PlayerStop sets win without changing the animator, so the win pose appears once the body
		// comes to rest and the state moves to end.
		if (gameStatus == GameStatus.win) {
			if (rgbd.velocity.magnitude == 0) {
				_setAnimator("win");
				gameStatus = GameStatus.end;
				rgbd.velocity = Vector2.zero;
			}
		}
		
		if (gameStatus == GameStatus.lose) {
			if (rgbd.velocity.magnitude == 0) {
				_setAnimator("lose");
				gameStatus = GameStatus.end;
				rgbd.velocity = Vector2.zero;
			}
		}
	}

	void FixedUpdate()
	{
		if (startWalk) {
			// Moves forward 0.9 units per second by setting the position directly rather than
			// through physics. With a 0.02 s fixed step, for example, each call moves 0.018 units.
			startWalkPosX += Time.deltaTime * 0.9f;
			transform.position = new Vector2(startWalkPosX, transform.position.y);
		}
	}

	public void setStartPosition(){
		animator.SetBool("handUp",true);
	}

	/// <summary>
	/// スタート位置につく
	/// </summary>
	public void CountDownStart()
	{
		gameStatus = GameStatus.start;
	}
	
	public void RunFirstStep()
	{
		_unsetAnimator("readyStart");
		_setAnimator("run");
	}

	/// <summary>
	/// 走りたちを取得
	/// </summary>
	/// <returns>The enemy run speed.</returns>
	public float GetSpeed()
	{
		return rgbd.velocity.magnitude;
	}

	/// <summary>
	/// フライングアクション
	/// </summary>
	public void FlyingAction()
	{			
		// Returns to the startPos taken in Start and resets the walk origin, so the next walk
		// starts from there. The ready state also keeps Update from settling the body.
		transform.position = startPos;
		startWalkPosX = this.transform.position.x;
		_unsetAnimator("readyStart");	
		gameStatus = GameStatus.ready;
	}

	public void PlayerStop()
	{
		gameStatus = GameStatus.win;
	}

	/// <summary>
	/// 勝ち
	/// </summary>
	public void PlayerWin()
	{
		gameStatus = GameStatus.win;
		_unsetAnimator("run");
		_setAnimator("win");

		// The win particle appears where the runner is at the moment it wins.
		var winParticle = ResourceCache.Load("Common/WinParticle");
		Instantiate (winParticle, this.transform.position, Quaternion.identity);
	}

	/// <summary>
	/// 負け
	/// </summary>
	public void PlayerLose()
	{
		gameStatus = GameStatus.lose;
		_unsetAnimator("run");
		_setAnimator("lose");
	}

	public void LastSpurt()
	{
		isLastSpurt = true;
	}

	void _setAnimator(string value)
	{
		animator.SetBool(value, true);
	}
	
	void _unsetAnimator(string value)
	{
		animator.SetBool(value, false);
	}

	public void StopHandUpAnimation(){
		
		_unsetAnimator("handUp");
		_setAnimator("startWalk");
		
		startWalk = true;
	}

	/// <summary>
	/// Ends the scripted walk and places the runner at x = -3. It then starts the controller's
	/// countdown, so the race cannot begin before this runs.
	/// </summary>
	public void StopStartAnimation(){
		
		_unsetAnimator("startWalk");
		_setAnimator("readyStart");
		
		startWalk = false;
		this.transform.position = new Vector3 (-3, this.transform.position.y, 0);

		gameController.SendMessage("CountDownStart");
	}
}
