/*
 * Reacts once to the first matching runner that enters this 2D trigger, in one of three roles. As
 * a player hurdle it tips the hurdle over and reports a hit to the game controller. As an enemy
 * hurdle it tips the hurdle and tells the enemy. As a jump marker it tells the enemy to start its
 * jump.
 */
using UnityEngine;

public class HurdleHitTrigger : MonoBehaviour
{
    public bool isPlayerHurdle = false;
    public bool isEnemyHurdle = false;
    public bool isEnemyJumpTrigger = false;
    private HurdleGameController gameController;
    private HurdleEnemyPlayer enemy;
    public GameObject hurdleObj;

    /// <summary>
    /// Set on the first matching contact and not cleared anywhere here, so each trigger reacts at
    /// most once.
    /// </summary>
    private bool isHit;

    // Start is called before the first frame update
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<HurdleGameController>();
        // The enemy is looked up only for the two enemy roles, so a player hurdle needs no object
        // tagged EnemyPlayer in the scene.
        if(isEnemyHurdle || isEnemyJumpTrigger)
        {
            enemy = GameObject.FindGameObjectWithTag("EnemyPlayer").GetComponent<HurdleEnemyPlayer>();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(isHit)
        {
            return;
        }
        if(isPlayerHurdle && other.tag=="Player")
        {
            Debug.Log("Hurdle Hit Player !!!!!");
            isHit = true;
            // Turns the hurdle object a quarter turn about the z axis to show it knocked down.
            hurdleObj.transform.rotation = Quaternion.Euler(0,0,-90);
            gameController.HurdleHit(1);
        }
        else if(isEnemyHurdle && other.tag == "EnemyPlayer")
        {
            isHit = true;
            hurdleObj.transform.rotation = Quaternion.Euler(0, 0, -90);
            enemy.HurdleHit();
        }
        else if(isEnemyJumpTrigger && other.tag == "EnemyPlayer")
        {
            isHit = true;
            enemy.EnemyJumpStart();
        }
    }
}
