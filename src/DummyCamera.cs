/*
 * Lets the trampoline camera follow one trampoline/player pair, the demo pair or the game pair, as
 * SetObject chooses. The camera keeps the x the controller gives it and stays at height 0, where
 * the controller puts it, until the player is more than followHeight above his trampoline; then it
 * rises with him.
 */
using UnityEngine;

public class DummyCamera : MonoBehaviour {

	// 追いかけるトランポリンとプレイヤー
	private Transform trampoline;
	private Transform player;

	// トランポリンからこの高さを超えたらカメラが付いていく
	public float followHeight = 6f;

	public void SetObject(Transform trampoline, Transform player) {
		this.trampoline = trampoline;
		this.player = player;
	}

	void Update() {
		float height = player.position.y - trampoline.position.y - followHeight;
		if (height < 0f) {
			height = 0f;
		}
		transform.position = new Vector3(transform.position.x, height, transform.position.z);
	}
}
