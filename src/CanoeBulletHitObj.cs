/*
 * Decreases hitPoint on each trigger contact tagged "Bullet" and deactivates the object once it
 * drops below 1, so a value of 3 is gone on the third hit.
 */
using UnityEngine;

public class CanoeBulletHitObj : MonoBehaviour
{
	public int hitPoint;
	
	void Start ()
	{
		
	}

	void OnTriggerEnter2D (Collider2D collider2D)
	{
		if (collider2D.tag == "Bullet") {
			Debug.Log ("Hit");
			--hitPoint;
			if (hitPoint < 1) {
				gameObject.SetActive (false);
			}
		}
	}
}
