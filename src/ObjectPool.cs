/*
 * Pools the canoe game's bullets and explosions. GetObject hands out an inactive instance of the
 * given prefab, one pool per prefab, making a new one (kept as a child of this object) when every
 * instance is in use; the caller places it and activates it. PoolObject deactivates an instance so
 * the next GetObject can hand it out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {

	public static ObjectPool current;

	// Prefabごとのプール
	private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	protected virtual void Awake() {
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
			if (!obj.activeSelf) {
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
