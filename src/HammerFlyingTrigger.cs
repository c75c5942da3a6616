/*
 * When a collider tagged Player enters this trigger, the object tagged GameController is sent a
 * ThrowFault message.
 */
using UnityEngine;

public class HammerFlyingTrigger : MonoBehaviour {
    GameObject gameController;


    // Start is called before the first frame update
    void Start() {
        gameController = GameObject.FindGameObjectWithTag ("GameController");
    }

    void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "Player") {
            Debug.Log("player hit flying trigger : " + other.transform);
            gameController.SendMessage ("ThrowFault");
        }
    }
}
