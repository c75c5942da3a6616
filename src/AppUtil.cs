/*
 * Reads the first pointer as a TouchInfo phase and a screen position: in the editor the left mouse
 * button stands in for a touch, and on a device touch 0 is read. GetTouchPosition calls GetTouch
 * to see whether the mouse is active, and GetTouchWorldPosition passes that position through a
 * camera.
 */
using UnityEngine;

public static class AppUtil {
	/////////////////////////////////////////////////
	/// タッチ情報取得
	/////////////////////////////////////////////////
	public static TouchInfo GetTouch() {
		if(Application.isEditor) {
			// クリック開始時
			if(Input.GetMouseButtonDown(0)) {
				return TouchInfo.Began;
			}
			// クリック中
			if(Input.GetMouseButton(0)) {
				return TouchInfo.Moved;
			}
			// クリック終了
			if(Input.GetMouseButtonUp(0)) {
				return TouchInfo.Ended;
			}
		} else {
			// タッチカウントが1以上
            if(Input.touchCount > 0) {
				// The cast keeps TouchPhase's numeric value, so it depends on TouchInfo using the
				// same numbers in the same order.
				return (TouchInfo)Input.GetTouch(0).phase;
			}
		}
		// No Touch
		return TouchInfo.None;
	}

	/////////////////////////////////////////////////
	/// タッチ位置取得
	/////////////////////////////////////////////////
	private static Vector3 TouchPosition = Vector3.zero;
	public static Vector3 GetTouchPosition() {
		if(Application.isEditor) {
			TouchInfo touch = GetTouch();
			if(touch != TouchInfo.None) {
				return Input.mousePosition;
			}
		} else {
			// タッチカウントが1以上
			if(Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);
				TouchPosition.x = touch.position.x;
				TouchPosition.y = touch.position.y;
				return TouchPosition;
			}
		}
		return Vector3.zero;
	}

	/////////////////////////////////////////////////
	/// タッチ位置取得
	/////////////////////////////////////////////////
	public static Vector3 GetTouchWorldPosition(Camera camera) {
		return camera.ScreenToWorldPoint(GetTouchPosition());
	}
}
