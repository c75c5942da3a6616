/*
 * Base of the canoe game's ships. OnEnable (which a subclass calls after setting canShoot and the
 * shot delay) picks up the animator, and when canShoot is set fires one pooled bullet from every shot
 * position each shotDelay seconds, the first after one delay (the subclass places the ship after
 * calling OnEnable). Explode leaves a pooled explosion where the ship is.
 */
using System.Collections;
using UnityEngine;

public class Spaceship : MonoBehaviour {

	// 移動スピード
	public float speed;
	// 弾を撃つ間隔（秒）
	public float shotDelay;
	// 弾のPrefab
	public GameObject bullet;
	// 爆発のPrefab
	public GameObject explosion;
	// 弾を撃つかどうか
	public bool canShoot;
	// 弾を撃つ位置
	public Transform[] shotPositions;

	protected Animator animator;

	protected virtual void OnEnable() {
		animator = GetComponent<Animator>();
		if (canShoot) {
			StartCoroutine(Shot());
		}
	}

	public void SetShotDelay(float delay) {
		shotDelay = delay;
	}

	IEnumerator Shot() {
		while (canShoot) {
			yield return new WaitForSeconds(shotDelay);
			for (int i = 0; i < shotPositions.Length; i++) {
				GameObject clone = ObjectPool.current.GetObject(bullet);
				clone.transform.position = shotPositions[i].position;
				clone.transform.rotation = shotPositions[i].rotation;
				clone.SetActive(true);
			}
		}
	}

	// 爆発を作る
	public void Explode() {
		GameObject explode = ObjectPool.current.GetObject(explosion);
		explode.transform.position = transform.position;
		explode.SetActive(true);
	}
}
