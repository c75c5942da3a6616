/*
 * Counts player contacts with the tutorial trigger. The fourth contact shows the release hint, and
 * the fifth starts the throw and ignores later contacts until ResetTrigger clears the count.
 */
using UnityEngine;

public class HammerHowToPlayTrigger : MonoBehaviour
{

    public HammerHowToPlay howToPlay;
    private int HitCount;
    private bool isEnd;

    // Use this for initialization
    void Start()
    {
        HitCount = 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isEnd || other.tag != "Player")
        {
            return;
        }
        HitCount++;
        Debug.Log("HitPlayer" + HitCount);
        if (HitCount == 4)
        {
            howToPlay.ThrowStartBefore();
        }
        if (HitCount == 5)
        {
            isEnd = true;
            howToPlay.ThrowStart();
        }
    }

    public void ResetTrigger()
    {
        isEnd = false;
        HitCount = 0;
    }
}
