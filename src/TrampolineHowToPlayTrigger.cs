/*
 * Forwards each entering collider tagged Spear to TrampolineHowToPlay.Rejump, advancing the
 * tutorial one step per contact.
 */
using UnityEngine;

public class TrampolineHowToPlayTrigger : MonoBehaviour {

    public TrampolineHowToPlay howToPlay;

    void Start () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Spear") {
            howToPlay.Rejump();
        }

    }
}
