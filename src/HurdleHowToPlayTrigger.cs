/*
 * Calls the tutorial's jump step the first time the player enters this trigger; enabling the
 * object again re-arms it.
 */
using UnityEngine;

public class HurdleHowToPlayTrigger : MonoBehaviour
{
    public HurdleHowToPlay howToPlay;

    private bool isHit;

    private void OnEnable()
    {
        isHit = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!isHit && other.tag == "Player")
        {
            isHit = true;
            howToPlay.JumpButtonMoveStart();
        }
    }
}
