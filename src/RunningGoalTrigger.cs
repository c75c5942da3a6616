/*
 * Trigger zone in a 2D race that reacts only to colliders tagged Player or EnemyPlayer and reports
 * to the GameController-tagged object through SendMessage. A goal trigger records which runner
 * crossed first so it can report the finish order, and any other trigger only signals a last spurt
 * for the Player.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunningGoalTrigger : MonoBehaviour {

	public bool isGoalTrigger;
	private GameObject gameController;

	private bool isPlayerGoal;
	private bool isEnemyGoal;

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController");
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "Player" && other.tag != "EnemyPlayer")
		{
			return;
		}

		if(isGoalTrigger)
		{
			_hitGoalTrigger(other);
		}
		else
		{
			_hitLastSpurtTrigger(other);
		}

	}

	private void _hitGoalTrigger(Collider2D other)
	{
		Debug.Log("Goal Trigger : " + other.tag);

		if(other.tag == "Player")
		{
			if(isEnemyGoal)
			{
				Debug.Log("1");
				// The enemy crossed earlier, so the player finished second and PlayerGoal gets 2;
				// the mirror branch below sends 1 when the player was first.
				gameController.SendMessage("PlayerGoal", 2);
			}
			else
			{
				Debug.Log("2");
				gameController.SendMessage("PlayerStop");
			}
			isPlayerGoal = true;
		}
		else if(other.tag == "EnemyPlayer")
		{
			if(isPlayerGoal)
			{
				Debug.Log("3");
				gameController.SendMessage("PlayerGoal", 1);
			}
			else
			{
				Debug.Log("4");
				gameController.SendMessage("EnemyStop");
			}
			isEnemyGoal = true;
		}
	}

	private void _hitLastSpurtTrigger(Collider2D other)
	{
		Debug.Log("_hitLastSpurtTrigger : " + other.tag);

		if(other.tag == "Player")
		{
			gameController.SendMessage("LastSpurt");
		}

	}
}
