/*
 * Tells the game controller the pole stage is cleared when an object named player enters this 2D
 * trigger.
 */
using UnityEngine;

public class CrearTrigger : MonoBehaviour {
    GameObject gameController;

    private bool isFinish = false;

	void Start () {
        this.gameController = GameObject.FindGameObjectWithTag("GameController");
	}

    // 衝突判定
    private void OnTriggerEnter2D(Collider2D collider2D) {
        Debug.Log("CrearTrigger : " + collider2D.name);
        if (collider2D.name == "player") {
            // SendMessage calls a method named PoleClear on any component of the controller
            // object.
            gameController.SendMessage("PoleClear");
        }
    }
}
