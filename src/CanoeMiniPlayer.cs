/*
 * A helper ship that, from each enable, takes a bullet from the object pool every shotDelay
 * seconds and fires it from its own position. The loop stops when the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanoeMiniPlayer : MonoBehaviour
{
    public float shotDelay;
    public GameObject bullet;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnEnable()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        while (true)
        {
            GameObject clone = ObjectPool.current.GetObject(bullet);
            clone.transform.position = transform.position;
            clone.SetActive(true);

            yield return new WaitForSeconds(shotDelay);
        }
    }
}
