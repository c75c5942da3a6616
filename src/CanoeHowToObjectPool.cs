/*
 * Pools the bullets of the canoe how-to. They live in the UI canvas as children of this object
 * ("ObjectPoolGui"), apart from ObjectPool's, so the demo and the game never share instances.
 * It pools as ObjectPool does, but is reached through its own current.
 */
using UnityEngine;

public class CanoeHowToObjectPool : ObjectPool {

	public static new CanoeHowToObjectPool current;

	protected override void Awake() {
		current = this;
	}
}
