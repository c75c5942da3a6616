/*
 * Puts the target 0.3 units left of the screen's right edge. Once GameStart is called, it moves
 * vertically until GameEnd. A hit from a collider tagged Player marks the arrow attached and
 * reports the arrow's vertical offset to the game controller.
 */
using UnityEngine;

public class ArcheryTarget : MonoBehaviour {

	GameObject gameController;
	public ArcheryArrow arrow;
	public Camera mainCamera;
	BoxCollider2D cldr;
	Vector3 startPos;
	bool isStart;
	float archeryTargetSpeed;

	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController");	
		cldr = GetComponent<BoxCollider2D> ();
		var right = mainCamera.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0));
		transform.position = new Vector3(right.x - 0.3f, transform.position.y, 0);
		this.archeryTargetSpeed = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetArcheryTargetSpeed();
		startPos = transform.position;
		isStart = false;
	}

	void Update () {
		// The speed is offset by -3. A configured speed of 1 moves the target down 2 units per
		// second, and 4 moves it up 1 unit per second.
		if(isStart)	transform.Translate(0, (-3f + archeryTargetSpeed) * Time.deltaTime, 0);
	}

	public void ReStart(){
		Debug.Log ("target restart");
		transform.position = startPos;
	}

	public void GameStart(){
		this.isStart = true;
	}

	public void GameEnd(){
		this.isStart = false;
	}

	void OnTriggerEnter2D (Collider2D other){
		if (other.tag != "Player") {
			return;
		}
		this.arrow.SetArrowStatus (3);
		// A positive value means the arrow's centre is above the target's centre. SendMessage
		// calls ArrowHit on the object tagged GameController.
		gameController.SendMessage ("ArrowHit", other.transform.position.y - cldr.transform.position.y);
	}

}
