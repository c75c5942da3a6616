/*
 * Runs an action once after a delay in real (unscaled) seconds, so the how-to demos keep going
 * while a pause sets Time.timeScale to 0. The wait is a coroutine started on the MonoBehaviour the
 * action belongs to (the target of a method group, or of a lambda that uses this), so
 * StopAllCoroutines on that behaviour, or deactivating its object, cancels a pending call.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Invoker {

	public static void InvokeDelayed(Action action, float seconds) {
		((MonoBehaviour)action.Target).StartCoroutine(_invokeDelayed(action, seconds));
	}

	private static IEnumerator _invokeDelayed(Action action, float seconds) {
		yield return new WaitForSecondsRealtime(seconds);
		action();
	}
}
