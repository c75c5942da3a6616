/*
 * Handles hits on a tutorial object and reports back to CanoeHowToPlay. In gate mode it only tells
 * the tutorial when the Player passes. Otherwise every hit plays the damage animation, and the
 * 20th stops the shooting, hides the image and plays an explosion; half a second later both
 * objects are deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanoeHowToPlayTrigger : MonoBehaviour
{
    public CanoeHowToPlay howToPlay;
    public GameObject explosion;

    private Animator animator;
    private bool isHitEnd;

    private int hitCount;

    public bool isGate;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<Animator>())
        {
            animator = GetComponent<Animator>();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Once the target is finished, only Bullet-tagged colliders get past this check.
        if (isHitEnd)
        {
            if (other.tag != "Bullet")
                return;
        }
        if(isGate)
        {
            if (other.tag == "Player")
            {
                howToPlay.ClearGate();
            }
            return;
        }
        animator.SetTrigger("damage");
        hitCount++;

        if (hitCount >= 20)
        {
            isHitEnd = true;
            howToPlay.StopBullet();
            GetComponent<Image>().enabled = false;
            explosion.SetActive(true);
            explosion.GetComponent<Animator>().SetTrigger("explode");
            StartCoroutine (RemoveExplosion());
        }
    }

    IEnumerator RemoveExplosion()
    {
        yield return new WaitForSeconds(0.5f);
        explosion.gameObject.SetActive (false);
        gameObject.SetActive (false);
    }
}
