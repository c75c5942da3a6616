/*
 * Tracks EnemyPlayer-tagged colliders overlapping the aim and reports the score of the current
 * one. Enter counts overlaps, Stay marks a hit and remembers the collider, and Exit uncounts and
 * clears once none remain. StopTrigger(true) freezes enter and stay updates, though exits still
 * decrement. GetHitStatus returns that target's GetItemPoint, or 0.
 */
using UnityEngine;

public class ArcheryRockOnHitTrigger : MonoBehaviour {
	private Collider2D targetObj;
	private bool isGameEnd;
	private bool isHitting;
	private int targetCount;
	// Use this for initialization
	void Start () {
		targetCount = 0;
	}

	public void StopTrigger(bool flag) {
		isGameEnd = flag;
	}

	void OnTriggerEnter2D(Collider2D other){
		if (isGameEnd) {
			return;
		}
		if (other.tag == "EnemyPlayer") {
			targetObj = other;
			targetCount++;
			Debug.Log ("enter : " + targetCount);
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if (isGameEnd) {
			return;
		}
		if (other.tag == "EnemyPlayer") {
			isHitting = true;
			targetObj = other;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.tag == "EnemyPlayer") {
			// The count never goes below zero, even if an exit arrives without a matching counted
			// enter.
			if (targetCount > 0) {
				targetCount--;
			}
			Debug.Log ("exit : " + targetCount);
			if (targetCount < 1 && isHitting) {
				isHitting = false;
				targetObj = null;
			}
		}
	}

	public float GetHitStatus() {
		Debug.Log ("get his status : " + isHitting + " : " + targetCount);
		if (isHitting && targetObj != null && targetObj.GetComponent<ArcheryItemHitTrigger>()) {
			return targetObj.GetComponent<ArcheryItemHitTrigger> ().GetItemPoint ();
		}
		return 0;
	}
}
