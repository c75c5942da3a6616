/*
 * Places the archer 2 world units right of the screen's left edge, at z 0. The game controller
 * calls ThrowArchery when an arrow is released.
 */
using UnityEngine;
using System.Collections;

public class ArcheryPlayerPosition : MonoBehaviour {

	public Camera mainCamera;
	public Sprite startSprite;
	public Sprite throwSprite;

	void Start () {
		var left = mainCamera.ScreenToWorldPoint (Vector3.zero);
		transform.position = new Vector3(left.x + 2, transform.position.y, 0);
	}

	public void ThrowArchery(){
	}

	private IEnumerator StartSprite(){
		yield return new WaitForSeconds(2f);
	}
}
