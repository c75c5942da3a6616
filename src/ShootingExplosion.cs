/*
 * Disables its own object lifeTime seconds after each enable, unless the object is disabled
 * sooner.
 */
using UnityEngine;

public class ShootingExplosion : MonoBehaviour {

	public float lifeTime = 1f;
	
		void OnEnable() {
		Invoke("Die", lifeTime);
	}

	void OnDisable() {
		CancelInvoke("Die");
	}

	void Die() {
		gameObject.SetActive(false);
	}
}
