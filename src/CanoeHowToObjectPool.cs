/*
 * Pools the bullets of the canoe how-to. They live in the UI canvas as children of this object
 * ("ObjectPoolGui"), apart from ObjectPool's, so the demo and the game never share instances.
 * GetObject hands out an inactive instance of the given prefab, one pool per prefab, making a new
 * one when every instance is in use; PoolObject deactivates an instance to hand it out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanoeHowToObjectPool : MonoBehaviour {

	public static CanoeHowToObjectPool current;

	// Prefabごとのプール
	private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	void Awake() {
		current = this;
	}

	public GameObject GetObject(GameObject prefab) {
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool)) {
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		// 使われていないオブジェクトを返す
		foreach (GameObject obj in pool) {
			if (obj != null && !obj.activeSelf) {
				return obj;
			}
		}
		// 全部使用中なら増やす
		GameObject newObj = Instantiate(prefab);
		newObj.transform.parent = transform;
		newObj.SetActive(false);
		pool.Add(newObj);
		return newObj;
	}

	public void PoolObject(GameObject obj) {
		obj.SetActive(false);
	}
}
