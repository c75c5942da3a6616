/*
 * Drives a hammer body and its chain of hinge bodies through one throw. Start freezes them all and
 * records their positions. ThrowHammer turns physics on and launches the head at an angle, and
 * Update tells the GameController once when the head starts dropping. FinishThrow stops and
 * freezes everything again. SetDefaultPosition only moves the transforms back and leaves velocity
 * and simulation as they are, so stopping the bodies comes from FinishThrow.
 */
using UnityEngine;

public class HammerGroundMove : MonoBehaviour
{
    public GameObject[] groundHingeList;

    private Vector2[] startPosList;
    private GameObject gameController;
    private Vector2 startPos;
    private Vector2 velocity;
    private Rigidbody2D rd;
    private Vector2 vec;
    private bool isThrowing;
    private bool isFalling;

    // Use this for initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        rd = GetComponent<Rigidbody2D>();
        rd.simulated = false;
        startPos = this.transform.position;
        // Sized for six entries, so groundHingeList may hold at most six objects; index i pairs
        // each hinge with the position SetDefaultPosition restores.
        startPosList = new Vector2[6];
        int i = 0;
        foreach (GameObject obj in groundHingeList)
        {
            obj.GetComponent<Rigidbody2D>().simulated = false;
            startPosList[i] = obj.transform.position;
            i++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isThrowing && !isFalling)
        {
            // Falling means the head's vertical velocity is below -2; isFalling latches, so
            // HammerFalling is sent once per throw until ThrowHammer clears it.
            if (rd.velocity.y < -2)
            {
                isFalling = true;

                gameController.SendMessage("HammerFalling");
            }
        }
    }

    public void ThrowHammer(float power, float direction)
    {
        Debug.Log("throw hamer");
        rd.simulated = true;
        int i = 0;
        foreach (GameObject obj in groundHingeList)
        {
            obj.GetComponent<Rigidbody2D>().simulated = true;
            i++;
        }
        // Direction is in degrees and converted to radians here; for power 5000 and direction 45
        // both velocity components come out at about 3535.5.
        velocity.x = Mathf.Cos((Mathf.PI / 180) * direction) * power;
        velocity.y = Mathf.Sin((Mathf.PI / 180) * direction) * power;
        rd.velocity = velocity;
        isThrowing = true;
        isFalling = false;
    }

    public void FinishThrow()
    {
        isThrowing = false;
        rd.velocity = Vector2.zero;
        rd.simulated = false;
        foreach (GameObject obj in groundHingeList)
        {
            obj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            obj.GetComponent<Rigidbody2D>().simulated = false;
        }
    }

    public void SetDefaultPosition()
    {
        this.transform.position = startPos;
        int i = 0;
        foreach (GameObject obj in groundHingeList)
        {
            obj.transform.position = startPosList[i];
            i++;
        }
    }
}
