/*
 * Returns this explosion to ObjectPool lifeTime seconds after each enable. Disabling it earlier
 * cancels the pending return.
 */
using UnityEngine;

public class CanoeExplosion : MonoBehaviour {
	public float lifeTime = 1f;

	void OnEnable(){
		Invoke("Die", lifeTime);
	}
	
	void OnDisable(){
		CancelInvoke("Die");
	}
	
	void Die(){
		ObjectPool.current.PoolObject(gameObject);
	}
}
