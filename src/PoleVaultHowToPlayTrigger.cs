/*
 * Marks a trigger zone on the tutorial course. When a Player-tagged collider enters, it finds the
 * HowToPlay-tagged object and calls JumpUpPlayer if isJumpUpTrigger is set, or JumpTrigger
 * otherwise.
 */
using UnityEngine;

public class PoleVaultHowToPlayTrigger : MonoBehaviour
{
    public bool isJumpUpTrigger;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "Player")
        {
            if (isJumpUpTrigger)
            {
                GameObject.FindGameObjectWithTag("HowToPlay").GetComponent<PoleVaultHowToPlay>().JumpUpPlayer();
            }
            else
            {
                GameObject.FindGameObjectWithTag("HowToPlay").GetComponent<PoleVaultHowToPlay>().JumpTrigger();
            }
            
        }
    }
}
