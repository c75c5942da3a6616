/*
 * Moves the camera along X: while setMovingFlag(true) holds, Update pins it to the curling
 * object's X plus addX, and ViewTarget and BackToStart tween it to X 35 or X 5 over two seconds.
 */
using UnityEngine;
using DG.Tweening;

public class CurlingCamera : MonoBehaviour
{
	public CurlingController controller;

	public GameObject curling;
	//　カメラの初期位置
	float startPosX;
    public float addX;
	bool isMoving;

	//呼び出しメソッドもDoTweenMethod.
	private static DG.Tweening.TweenCallback my;
	private static DG.Tweening.TweenCallback mz;

	void Start ()
	{
		isMoving = false;
		//ゲーム開始時のカメラのX座標
		startPosX = 5f;
	}

	void Update ()
	{
		//カメラの追従処理
		if (isMoving)
		{
			// Y and Z stay fixed at 0 and -10.
			transform.position = new Vector3(curling.transform.position.x + addX, 0, -10);
		}
	}

	public void setMovingFlag (bool flag)
	{	
		isMoving = flag;
	}

	public void ViewTarget ()
	{
		// 移動後
		transform.DOMoveX (startPosX + 30, 2f).OnComplete (() => {});
	}

	public void BackToStart ()
	{	
		transform.DOMoveX (startPosX, 2f).OnComplete (() => {});
	}
}
