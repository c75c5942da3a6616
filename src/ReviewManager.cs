/*
 * Asks for the store's review prompt. The prompt is a service of the device's store, so the
 * request is only logged here.
 */
using UnityEngine;

public class ReviewManager : SingletonMonoBehaviour<ReviewManager> {

	public void RequestReview() {
		Debug.Log("request review");
	}
}
