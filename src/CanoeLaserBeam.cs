/*
 * Removes projectiles tagged "Spear" that touch the beam, calling Die on a CanoeBullet or
 * DestroyObj on a CanoeEnemyBullet, whichever the collider carries.
 */
using UnityEngine;

public class CanoeLaserBeam : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Spear")
        {
            if (other.GetComponent<CanoeBullet>())
            {
                other.GetComponent<CanoeBullet>().Die();
            }
            if (other.GetComponent<CanoeEnemyBullet>())
            {
                other.GetComponent<CanoeEnemyBullet>().DestroyObj();
            }
        }
    }
}
