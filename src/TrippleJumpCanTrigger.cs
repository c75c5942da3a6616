/*
 * Finds the object tagged GameController at start, then sends it SetGameStatus with value 2
 * whenever a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class TrippleJumpCanTrigger : MonoBehaviour
{

    GameObject gameController;

    // Use this for initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Player")
        {
            gameController.SendMessage("SetGameStatus", 2);
        }

    }

}
