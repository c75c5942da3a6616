/*
 * Places this object at z -10, level with the target and shifted toward the left edge of the view
 * seen through the camera named ViewCamera, once at start.
 */
using UnityEngine;

public class CurlingViewCamera : MonoBehaviour {

	public GameObject target;
	private Camera viewCamera;

	// Use this for initialization
	void Start () {
		GameObject viewCameraObj = GameObject.Find ("ViewCamera");
		viewCamera = viewCameraObj.GetComponent<Camera>();
		// Size is 3 when height/width is 0.5625, as on a 1920×1080 screen, and shrinks for wider
		// screens; with target x 10, left edge -5 and size 3, x becomes 10 - 15/3 = 5.
		float calcCameraSize = 3.0f * ((float)Screen.height / (float)Screen.width) / 0.5625f;
		Debug.Log(calcCameraSize);
		float cameraPositionX = target.transform.position.x - (target.transform.position.x - getScreenTopLeft().x) / calcCameraSize;
		transform.position = new Vector3(cameraPositionX, target.transform.position.y, -10.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}

  	/** 画面の左上座標を返す */
  	private Vector3 getScreenTopLeft () {
    	Vector3 p = viewCamera.ScreenToWorldPoint(Vector3.zero);
    	p.Scale(new Vector3(1,-1,1));
    	return p;
  	}

  	/** 画面の右下座標を返す */
  	private Vector3 getScreenBottomRight () {
    	Vector3 p = viewCamera.ScreenToWorldPoint(
      		new Vector3 (Screen.width, Screen.height, 0)
    	);
    	p.Scale(new Vector3(1,-1,1));
    	return p;
  	}
}
