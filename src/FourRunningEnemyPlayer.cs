/*
 * Drives the computer runner in a sprint race. The runner is a Rigidbody2D that gets pushed to the
 * right on each physics step while the race runs, and animator bools change as the race moves
 * through its phases. FourRunningGameController changes the shared gameStatus through EnemyStart,
 * EnemeyRestart, EnemyStop, EnemyWin and EnemyLose. FixedUpdate reads gameStatus to decide whether
 * to push the body, weigh it down, or set the final pose. How hard it pushes depends on a
 * difficulty level that is read once in Start.
 */
using UnityEngine;

public class FourRunningEnemyPlayer : MonoBehaviour
{
	enum GameStatus
	{
		ready,
		readyStart,
		start,
		lose,
		win,
		end
	}
	
	Rigidbody2D enemyRgbd2D;
	Animator animator;
	
	GameStatus gameStatus;

	/// <summary>
	/// プレイヤーの始まりの位置
	/// </summary>
	Vector3 startPos;
	bool startWalk;
	float startWalkPosX;

	bool  firstStepDone;
	
	float power1;
	float power2;

	// Use this for initialization
	void Start ()
	{
		enemyRgbd2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		
		gameStatus = GameStatus.ready;
		startPos = this.transform.position;
		startWalkPosX = this.transform.position.x;

		// Training play reads its own difficulty setting, and other play reads the shared one. Any
		// level other than 0, 1 or 2 gets the level 0 forces.
		var difficulty = AllGameDifinition.trainingFlag ? AllGameDifinition.singlePlayDifficulty : AllGameDifinition.difficulty;
		// FixedUpdate applies power1 while speed is below 10 and power2 from 10 upward. At level
		// 2, for example, the push is 8 until the runner reaches 10 units per second, then 5.
		switch (difficulty) {
		case 0:
			power1 = 6;
			power2 = 3;
			break;
		case 1:
			power1 = 7;
			power2 = 4;
			break;
		case 2:
			power1 = 8;
			power2 = 5;
			break;
		default:
			power1 = 6;
			power2 = 3;
			break;
		}				
	}
	
	void FixedUpdate ()
	{
		// After a result, any speed over 3 sets gravityScale to 30, so the body is pulled down
		// much harder while it slows.
		if (gameStatus == GameStatus.win || gameStatus == GameStatus.lose) {
			if (enemyRgbd2D.velocity.magnitude > 3) {
				enemyRgbd2D.gravityScale = 30;
			} else if (enemyRgbd2D.velocity.magnitude < 0) {
				enemyRgbd2D.velocity = Vector2.zero;
			}
		}
		
		if (gameStatus == GameStatus.win) {
			// Speed must be exactly zero before the win pose is set. The state then moves to end,
			// and the start check below stops all further pushing.
			if (enemyRgbd2D.velocity.magnitude == 0) {
				_setAnimator("win");
				gameStatus = GameStatus.end;
				enemyRgbd2D.velocity = Vector2.zero;
				return;
			}
		}
		
		if (gameStatus == GameStatus.lose) {
			if (enemyRgbd2D.velocity.magnitude == 0) {
				_setAnimator("lose");
				gameStatus = GameStatus.end;
				enemyRgbd2D.velocity = Vector2.zero;
				return;
			}
		}
		
		// Only the start state pushes the body. The ready, readyStart and end states leave it
		// alone.
		if (gameStatus != GameStatus.start) {
			return;
		}
		
		if (enemyRgbd2D.velocity.magnitude >= 0 &&
		    enemyRgbd2D.velocity.magnitude < 10) {
			enemyRgbd2D.AddForce(Vector2.right * power1);
		} else {
			enemyRgbd2D.AddForce(Vector2.right * power2);
		}
	}

	/// <summary>
	/// 試合開始位置に設置
	/// </summary>
	public void setStartPosition(){
		gameStatus = GameStatus.readyStart;
		animator.SetBool("handUp",true);
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	public void EnemyStart()
	{
		gameStatus = GameStatus.start;
	}
	
	/// <summary>
	/// ゲームリスタート
	/// </summary>
	public void EnemeyRestart()
	{
		// Called after a false start. It returns the runner to the startPos taken in Start and
		// stops its motion, so the next countdown begins from rest.
		gameStatus = GameStatus.ready;
		enemyRgbd2D.velocity = Vector2.zero;
		_unsetAnimator("readyStart");
		this.transform.position = startPos;
		startWalkPosX = this.transform.position.x;
	}

	/// <summary>
	/// 走りたちを取得
	/// </summary>
	/// <returns>The enemy run speed.</returns>
	public float GetEnemySpeed()
	{
		return enemyRgbd2D.velocity.magnitude;
	}

	/// <summary>
	/// ゴールした際に移動を停止
	/// </summary>
	public void EnemyStop()
	{
		// Unlike EnemyWin, this changes no animator bool. The win pose appears only once
		// FixedUpdate sees the body at rest.
		gameStatus = GameStatus.win;
    }

	/// <summary>
	/// 負けが決まった際に実行
	/// </summary>
	public void EnemyWin()
	{
		// Switches from the run pose to the win pose at once. FixedUpdate sets the same pose again
		// when the body stops.
		gameStatus = GameStatus.win;
		_unsetAnimator("run");
		_setAnimator("win");
	}
	
	/// <summary>
	/// 勝ちが決まった際に実行
	/// </summary>
	public void EnemyLose()
	{
		gameStatus = GameStatus.lose;
		_unsetAnimator("run");
		_setAnimator("lose");
	}
	
	void _setAnimator(string value)
	{
		animator.SetBool(value, true);
	}
	
	void _unsetAnimator(string value)
	{
		animator.SetBool(value, false);
	}

	/// <summary>
	/// Moves the animator from handUp to startWalk. StopStartAnimation then moves it on to
	/// readyStart.
	/// </summary>
	public void StopHandUpAnimation(){
		
		_unsetAnimator("handUp");
		_setAnimator("startWalk");
		
		startWalk = true;
	}

	public void StopStartAnimation(){

		_unsetAnimator("startWalk");
		_setAnimator("readyStart");

		startWalk = false;
		// Places the runner at x = -3 whatever its x was, and keeps its current height.
		this.transform.position = new Vector3 (-3, this.transform.position.y, 0);
	}
}
