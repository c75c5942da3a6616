/*
 * Forwards the first trigger entry by a Player-tagged object to CurlingThrow; later entries are
 * ignored because isHit is never cleared.
 */
using UnityEngine;

public class CurlingHowToPlayTrigger : MonoBehaviour {

    public CurlingHowToPlay hotToPlay;
    private bool isHit;

	// Use this for initialization
	void Start () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!isHit)
        {
            if(other.tag == "Player")
            {
                isHit = true;
                hotToPlay.CurlingThrow();
            }
        }
    }
}
