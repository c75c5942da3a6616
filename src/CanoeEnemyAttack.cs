/*
 * On each enable, behaves in one of two ways. If isBombAfter is set, it simply deactivates after 2
 * s. Otherwise it drifts along negative local up at 1 unit/s, then after 10 s instantiates
 * Explosion at its position and deactivates.
 */
using UnityEngine;
using System.Collections;

public class CanoeEnemyAttack : MonoBehaviour {
	public GameObject Explosion;
	public bool isBombAfter;

	void OnEnable () {
		if(isBombAfter){
			StartCoroutine(RemoveBomb());
		}else{
			GetComponent<Rigidbody2D>().velocity = transform.up * -1 * 1;
			StartCoroutine(Explode());
		}
	}

	//一定時間後爆弾を削除
	private IEnumerator RemoveBomb(){
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
	}

	private IEnumerator Explode(){
		yield return new WaitForSeconds(10f);
		Instantiate(Explosion, transform.position, Quaternion.identity);
		gameObject.SetActive(false);
	}
}
