/*
 * Pushes any body entering the trigger upward with force jumpHeight and sets canJump until a
 * collider exits; the entering object needs a Rigidbody2D.
 */
using UnityEngine;

public class TrampolineController : MonoBehaviour {
    public float jumpHeight;
    public float enemyJumpHeight;

    private bool canJump;

    void Start () {
        canJump = false;
    }

    void OnTriggerEnter2D(Collider2D other) {
        Debug.Log("trampoline ");
        canJump = true;
        other.GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumpHeight);
    }

    void OnTriggerExit2D(Collider2D other) {
        canJump = false;
    }

}
