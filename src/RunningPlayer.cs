/*
 * Drives the player runner through its start sequence and race end with animator bools and a
 * Rigidbody2D. setStartPosition raises the hand, StopHandUpAnimation starts the walk-in handled by
 * FixedUpdate, and StopStartAnimation snaps the runner to x = -3 in the ready pose; one second
 * later it sends CountDownStart to the GameController-tagged object. While the status is start,
 * Update mirrors the body's speed on the slider, and win or lose zero the velocity once and move
 * the status to end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RunningPlayer : MonoBehaviour {

	private enum GameStatus
	{
		ready,
		start,
		lose,
		win,
		end
	}
	
	Rigidbody2D rgbd;
	Animator animator;
	private GameObject gameController;
	private GameStatus gameStatus;
	public Slider slider;

	private Vector3 startPos;

	private bool startWalk;
	private float startWalkPosX;

	float runPower;

	System.DateTime firstTouchTime;



	// Use this for initialization
	void Start () {
		gameStatus = GameStatus.ready;
		gameController = GameObject.FindGameObjectWithTag("GameController");
		rgbd = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();

		startPos = transform.position;
		startWalkPosX = transform.position.x;

	}
	
	// Update is called once per frame
	void Update () {
		if(gameStatus == GameStatus.start)
		{
			slider.value = rgbd.velocity.magnitude;
		}
		if(gameStatus == GameStatus.win || gameStatus == GameStatus.lose)
		{
			rgbd.velocity = Vector2.zero;
			gameStatus = GameStatus.end;
		}
	}

	
	void FixedUpdate()
	{
		if(startWalk)
		{
			// The walk-in bypasses physics at 0.9 units per second along x; 50 fixed steps of 0.02
			// s advance it 0.9 units.
			startWalkPosX += Time.deltaTime * .9f;
			transform.position = new Vector2(startWalkPosX, transform.position.y);
			return;
		}
		
	}

	public void setStartPosition()
	{
		animator.SetBool("handUp", true);
	}

	public void CountDownStart()
	{
		gameStatus = GameStatus.start;
	}

	public void RunFirstStep()
	{
		_unsetAnimator("readyStart");
		_setAnimator("run");
	}

	public float GetSpeed()
	{
		return rgbd.velocity.magnitude;
	}

	public void FlyingAction()
	{
		// Returns the runner to its spawn point and ready status so the start sequence can run
		// again.
		transform.position = startPos;
		startWalkPosX = transform.position.x;
		_unsetAnimator("readyStart");
		gameStatus = GameStatus.ready;
		
	}
	public void PlayerStop()
	{
		gameStatus = GameStatus.win;
		// A kinematic body lets the tween glide the runner 3 units forward over 3 seconds without
		// physics interfering, and the run animation stops when the tween ends.
		rgbd.isKinematic = true;
		transform.DOMove(new Vector3(transform.position.x + 3, transform.position.y, 0), 3)
		.OnComplete(() => {
			_unsetAnimator("run");
		});

	}

	private IEnumerator StopRunningAnimation()
	{
		yield return new WaitForSeconds(1f);
		_unsetAnimator("run");
	}

	public void PlayerWin()
	{
		gameStatus = GameStatus.win;
		_unsetAnimator("run");
		_setAnimator("win");
		StartCoroutine(EndWinParticle());

	}

	private IEnumerator EndWinParticle()
	{
		yield return new WaitForSeconds(3f);
		_unsetAnimator("win");
	}

	public void PlayerLose()
	{
		gameStatus = GameStatus.lose;
		_unsetAnimator("run");
		_setAnimator("lose");
	}

	private void _setAnimator(string value)
	{
		animator.SetBool(value, true);
	}

	private void _unsetAnimator(string value)
	{
		animator.SetBool(value, false);
	}

	

	public void StopHandUpAnimation()
	{
		_unsetAnimator("handUp");
		_setAnimator("startWalk");
		startWalk = true;
	}

	public void StopStartAnimation()
	{
		_unsetAnimator("startWalk");
		_setAnimator("readyStart");
		startWalk = false;
		transform.position = new Vector3(-3, transform.position.y, 0);

		StartCoroutine(StartCountDown());
	}

	private IEnumerator StartCountDown()
	{
		yield return new WaitForSeconds(1);
		// SendMessage finds the method by name, so the controller object needs a CountDownStart
		// receiver or Unity logs an error.
		gameController.SendMessage("CountDownStart");
	}

}
