/*
 * While SetMovingFlag(true) is in effect, scrolls the object down at 2 units per second. On
 * reaching y ≤ -11 it jumps to (0, 20.2), so the pieces loop. A gate instead deactivates once it
 * falls below the bottom limit taken from the main camera in Start.
 */
using UnityEngine;

public class CanoeFieldMove : MonoBehaviour {
	Vector2 pos;
	Vector2 startPos;
	bool moving;

	//ゲートははけるようにする
	public bool isGate;
	private Camera mainCamera;
	private float limitBottom;	//画面の下端の限界


	void Start () {
		pos = new Vector2(transform.position.x,transform.position.y);
		if(isGate){
			GameObject cameraObj = GameObject.Find("Main Camera");
			mainCamera = cameraObj.GetComponent<Camera>();
			limitBottom = getScreenBottomRight().y;
		}
	}
	
	void Update () {
		if(moving){
			if(isGate){
				if(transform.position.y < limitBottom){
					gameObject.SetActive(false);
					return;
				}
			}
			if(transform.position.y <= -11){
				transform.position = new Vector2(0f, 20.2f);
				// Resetting pos too makes the next frame continue from 20.2 rather than the old
				// position.
				pos = new Vector2(0f, 20.2f);
				return;
			}
			pos.y -= Time.deltaTime * 2;
			transform.position = pos;
		}
	}

	public void SetMovingFlag(bool flag){
		moving = flag;
	}

	private Vector3 getScreenBottomRight(){
		Vector3 pos = mainCamera.ScreenToWorldPoint ( new Vector3( Screen.width, Screen.height, 0 ) );
		pos.Scale( new Vector3( 1, -1, 1 ) );
		return pos;
	}
}
