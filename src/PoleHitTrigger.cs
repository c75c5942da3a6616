/*
 * Reacts to the collider named player or one tagged Spear. On contact, this object stops being a
 * trigger, falls under gravity 0.4 and sends PoleHit to the tagged game controller. ResetTrigger
 * turns trigger mode back on.
 */
using UnityEngine;

public class PoleHitTrigger : MonoBehaviour {

	private GameObject gameController;
	bool isFinish;
	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController");
	}

	void OnTriggerEnter2D(Collider2D collider2D){
		Debug.Log("Pole hit Trigger : " + collider2D.name);
		if(collider2D.name == "player" || collider2D.tag == "Spear"){
			isFinish = true;
			GetComponent<BoxCollider2D>().isTrigger = false;
			GetComponent<Rigidbody2D>().gravityScale = 0.4f;
			gameController.SendMessage("PoleHit");
		}
	}

	public void ResetTrigger(){
		isFinish = false;
		GetComponent<BoxCollider2D>().isTrigger = true;
	}
}
