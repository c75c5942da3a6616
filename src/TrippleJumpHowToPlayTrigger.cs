/*
 * Hands a Player-tagged collider's entry into this trigger on to the demo, which starts the jump
 * sequence.
 */
using UnityEngine;

public class TrippleJumpHowToPlayTrigger : MonoBehaviour {

	public TrippleJumpHowToPlay howToPlay;

	// Use this for initialization
	void Start () {

	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player") {
			howToPlay.JumpButtonMoveStart ();
		}
	}
}
