/*
 * At start, finds the object tagged GameController and sends it SetStartPosition with the x
 * coordinate of the child StartPos. Afterwards, each collider tagged Player entering this trigger
 * sends SetGameStatus with value 4 to that object.
 */
using UnityEngine;

public class TrippleJumpFlyingTrigger : MonoBehaviour
{

    GameObject gameController;

    // Use this for initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        gameController.SendMessage("SetStartPosition", transform.Find("StartPos").transform.position.x);
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Player")
        {
            Debug.Log("player hit flying trigger : " + other.transform);
            gameController.SendMessage("SetGameStatus", 4);
        }

    }

}
