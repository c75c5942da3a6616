/*
 * Picks one passed value at random; the int Range excludes its upper bound, so every index can
 * come up.
 */
using UnityEngine;

public class RandomUtils {
	
	public static T Random<T>(params T[] values) {
		return values[UnityEngine.Random.Range(0, values.Length)];
	}
}
