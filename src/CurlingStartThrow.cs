/*
 * Turns a touch that begins on this object into a throw. Once both the game-start and moving flags
 * are set, PointerEnter records the start point; Update then times the gesture and, when AppUtil
 * reports the touch ended, converts the displacement into an angle and power for
 * CurlingController.ThrowCurling and clears its state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CurlingStartThrow : MonoBehaviour {

    public CurlingController curling;

    private float flickTime;
    private bool isGameStart;
    private bool isFlickStart;
	// 現在の状態(直前にFlickが起きていればTRUE)
	private bool isFlick;
	// 始点
    private Vector2 start;
	// 終点
    private Vector2 end;
    private Touch touch;
    private bool isMoving;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (!isGameStart)
        {
            return;
        }
        if (isFlick)
        {
            flickTime += Time.deltaTime;
            TouchInfo touchInfo = AppUtil.GetTouch();
            if (touchInfo == TouchInfo.Ended)
            {
                end = new Vector2(AppUtil.GetTouchPosition().x,
                    AppUtil.GetTouchPosition().y);
                isFlick = false;

                Vector2 flickDirection = new Vector2(end.x - start.x, end.y - start.y).normalized;
                // The angle is in degrees from the +x axis: a drag of (100, 100) gives 45, and a
                // drag straight left gives 180.
                float angle = Mathf.Atan2(flickDirection.y, flickDirection.x) * Mathf.Rad2Deg;

                Debug.Log("1 : " + start);
                Debug.Log("2 : " + end);
                Debug.Log("flick time : " + flickTime);

                // Power uses only horizontal travel over time: 300 units in 0.5 s gives 300 / 5 =
                // 60, and a leftward flick gives a negative value.
                float power = ((end.x - start.x) / (flickTime * 10));
                curling.ThrowCurling(power, angle);

                Debug.Log("dire : " + angle);
                Debug.Log("power : " + power);

                flickTime = 0.0f;
                start = Vector2.zero;
                end = Vector2.zero;
            }
        }
	}

    public void SetGameStartFlag(bool flag) {
        isGameStart = flag;
    }

    public void SetMovingFlag(bool flag) {
        isMoving = flag;
    }

    /// <summary>
    /// Ignored unless both flags are set; otherwise it arms the flick so Update starts timing from
    /// this point.
    /// </summary>
    public void PointerEnter() {
        if (!isGameStart || !isMoving)
        {
            return;
        }
        Debug.Log("Pointer enter");
        isFlickStart = false;
        isFlick = true;
        start = new Vector2(AppUtil.GetTouchPosition().x,
                AppUtil.GetTouchPosition().y);
    }
}
