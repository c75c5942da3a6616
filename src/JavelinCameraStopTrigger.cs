/*
 * Sends CameraStop to the object tagged GameController whenever something tagged Player enters
 * this trigger; it has no once-only guard.
 */
using UnityEngine;

public class JavelinCameraStopTrigger : MonoBehaviour
{
    private GameObject gameController;

    private void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            gameController.SendMessage("CameraStop");
        }
    }
}
