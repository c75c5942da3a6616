/*
 * Sends PlayerLanding to the tagged game controller when a collider named player enters this
 * trigger.
 */
using UnityEngine;

public class PoleLandingTrigger : MonoBehaviour {

	private GameObject gameController;
	// Use this for initialization
	void Start () {

		gameController = GameObject.FindGameObjectWithTag("GameController");
	}

	void OnTriggerEnter2D(Collider2D collider2D){

		if(collider2D.name == "player"){
			gameController.SendMessage("PlayerLanding");
		}

	}
}
