/*
 * Any collider entering this trigger, of any tag, tells the game controller to reset the arrow and
 * target for the next shot.
 */
using UnityEngine;

public class ArcheryTargetReStartTrigger : MonoBehaviour {

	GameObject gameController;

	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController");
	}
		

	void OnTriggerEnter2D (Collider2D other){
		gameController.SendMessage ("ArcheryTargetRestart");
	}
}
