/*
 * Moves a flying item left and reacts to a spear hit by popping up a point text and reporting to
 * HammerGameController. StartBirdFly starts the movement and animation, and ResetBird returns the
 * item to where it stood at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HammerLuckyItem : MonoBehaviour
{
    public Text pointText;

    private HammerGameController gameController;
    private Vector2 startPos;
    private Vector2 pos;
    private bool isFlying;

    // Use this for initialization
    void Start()
    {
        startPos = this.transform.position;
        pos = this.transform.position;
        pointText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<HammerGameController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isFlying)
        {
            // Moves 0.5 units left per Update call, so the speed follows the frame rate.
            pos.x -= 0.5f;
            this.transform.position = pos;
        }
    }

    public void StartBirdFly()
    {
        isFlying = true;
        GetComponent<Animator>().SetBool("fly", true);
    }

    public void ResetBird()
    {
        // Stops the movement and restores the position; the Animator's fly flag is left as
        // StartBirdFly set it.
        isFlying = false;
        this.transform.position = startPos;
        pos = this.transform.position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("item " + other.tag);
        if (other.tag == "Spear")
        {
            isFlying = false;
            // The point text grows from zero to full scale over one second, then snaps back to
            // zero so it is hidden for the next hit.
            pointText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1), 1f).OnComplete(() => 
                    {
                        pointText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
                    });
            gameController.HitLuckyItem();
        }
    }
}
