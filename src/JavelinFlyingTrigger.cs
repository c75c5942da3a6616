/*
 * At start, passes the x position of the child named StartPos to the javelin controller. Whenever
 * the player enters this trigger, it sets the controller's status to 4.
 */
using UnityEngine;

public class JavelinFlyingTrigger : MonoBehaviour
{
    private JavelinGameController gameController;
    // Start is called before the first frame update
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<JavelinGameController>();
        gameController.SetStartPosition(transform.Find("StartPos").transform.position.x);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            gameController.SetGameStatus(4);
        }
    }
}
