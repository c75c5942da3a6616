/*
 * Forwards a trigger hit by a collider tagged EnemyPlayer to the tutorial's EnemyOnTrigger.
 */
using UnityEngine;

public class ShootingHowToPlayTrigger : MonoBehaviour
{
	public ShootingHowToPlay howToPlay;

	void OnTriggerEnter2D (Collider2D other)
	{
		Debug.Log (other.tag);
		if (other.tag == "EnemyPlayer") 
		{
			Debug.Log ("enemy hit");
			howToPlay.EnemyOnTrigger ();
		}
	}
}
