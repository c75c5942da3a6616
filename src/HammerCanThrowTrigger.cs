/*
 * When a collider tagged Player enters this trigger, the object tagged GameController is sent a
 * CanThrow message.
 */
using UnityEngine;

public class HammerCanThrowTrigger : MonoBehaviour {
    GameObject gameController;
    void Start () {
        gameController = GameObject.FindGameObjectWithTag ("GameController");
    }
    void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "Player") {
            Debug.Log("player can throw trigger : " + other);
            gameController.SendMessage ("CanThrow");
        }
    }
}
