/*
 * Lets the player swing a chained hammer by dragging. Drag events record the pointer, and a
 * coroutine samples it every 0.1 seconds and pushes the hammer head with a force that grows over
 * the drag. Releasing reports the head's position and speed to HammerGameController. SetGameStatus
 * or RetryGame must set isStart before drags are accepted. Throwing freezes the head and hinges,
 * and SetDefaultPosition restores the saved positions, turns physics back on and clears the drag
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HammerMove : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public Canvas PlayCanvas;
    public GameObject hammerHead;
    public GameObject Player;
    public GameObject[] hingeList;
    private Vector2[] startPosList;
    public GameObject lastHinge;
    public HammerGameController gameController;

    public Vector2 angularVelocity = new Vector2(0, 0);

    private Vector2 startPos;
    private Vector3 localPos;

    private float posX;
    private float posY;
    private bool isStart;
    private bool dragging;
    private bool throwing;
    private Vector2 dragBeforePos;
    private Vector2 previousPos;
    private float direction;
    private Vector2 v;
    private Rigidbody2D rd;
    private Vector2 vec;
    private RectTransform rect;
    private float hammerFlickSpeed;
    private float screenHeightRatio;
    private float screenWidthRatio;
    private int count;
    private float forceScale;
    private int powerCount;
    private float power;

    // Use this for initialization
    void Start()
    {
        isStart = false;
        startPos = hammerHead.transform.position;
        // Six entries, so hingeList may hold at most six objects.
        startPosList = new Vector2[6];
        int i = 0;
        forceScale = 50;
        foreach (GameObject obj in hingeList)
        {
            startPosList[i] = obj.transform.position;
            i++;
        }
        rd = hammerHead.GetComponent<Rigidbody2D>();
        rect = hammerHead.GetComponent<RectTransform>();
        // Screens smaller than 1920x1080 scale the drag deltas up; a 720-pixel-high screen gives a
        // height ratio of 1.5, and larger screens keep 1.
        if (Screen.height < 1080)
        {
            screenHeightRatio = 1080f / Screen.height;
        }
        else
        {
            screenHeightRatio = 1f;
        }
        if (Screen.width < 1920)
        {
            screenWidthRatio = 1920f / Screen.width;
        }
        else
        {
            screenWidthRatio = 1f;
        }
        Debug.Log("screenHeightRadio : " + screenHeightRatio);
        Debug.Log("screenWidthRatio : " + screenWidthRatio);
    }

    // ドラッグ中かを判定し、一定時間でドラッグの最終位置を記憶する
    IEnumerator CheckDragging()
    {
        while (isStart && dragging && !throwing)
        {
            if (previousPos.x != localPos.x || previousPos.y != localPos.y)
            {
                // Movement is the sum of |dx| and |dy| since the last sample; a jump over 600 adds
                // no force, though previousPos still updates below.
                float moveDistance = Mathf.Abs(localPos.x - previousPos.x) + Mathf.Abs(localPos.y - previousPos.y);
                if (moveDistance <= 600f)
                {
                    forceScale += hammerFlickSpeed;
                    posX = (localPos.x - previousPos.x) * power;
                    posY = (localPos.y - previousPos.y) * power;
                    posX *= screenWidthRatio;
                    posY *= screenHeightRatio;
                    // power starts at 0.7 and rises by 0.003 for the first 29 samples, reaching
                    // 0.787, while forceScale rises by the flick speed every sample. Example: a
                    // 10-pixel rightward move with power 0.7, ratio 1 and forceScale 60 after its
                    // increment gives a force of (420, 0).
                    powerCount++;
                    if (powerCount < 30)
                    {
                        power += 0.003f;
                    }
                    rd.AddForce(new Vector2(posX, posY) * forceScale);
                }
            }
            previousPos = localPos;
            yield return new WaitForSeconds(0.1f);
        }
    }

    // ドラッグ開始時の処理
    public void OnBeginDrag(PointerEventData e)
    {
        Debug.Log(isStart);
        if (!isStart || throwing)
        {
            return;
        }
        // Each drag starts fresh: flick speed from the controller, power 0.7, power sample count
        // 0, forceScale 50.
        hammerFlickSpeed = gameController.GetHammerFlickSpeed();
        Debug.Log("hammerFlickSpeed : " + hammerFlickSpeed);
        gameController.CountDownStart(true);
        power = 0.7f;
        powerCount = 0;
        forceScale = 50;
        dragging = true;
        StartCoroutine(CheckDragging());
        previousPos = e.position;
        localPos = e.position;
    }

    // ドラッグ中の処理
    public void OnDrag(PointerEventData e)
    {
        if (!isStart || throwing)
        {
            return;
        }
        localPos = e.position;
    }

    // ドラッグが終わったときの処理
    public void OnEndDrag(PointerEventData e)
    {
        // Speed is sent as |vx| plus |vy|, the same measure as GetHammerSpeed, after the head's
        // local x and y.
        float[] data = new float[] { hammerHead.transform.localPosition.x, hammerHead.transform.localPosition.y, Mathf.Abs(rd.velocity.x) + Mathf.Abs(rd.velocity.y) };
        gameController.FlickThrow(data);
    }

    public float GetHammerSpeed()
    {
        Debug.Log("x : " + rd.velocity.x);
        Debug.Log("y : " + rd.velocity.y);
        return Mathf.Abs(rd.velocity.x) + Mathf.Abs(rd.velocity.y);
    }

    public void SetGameStatus(bool flag)
    {
        // Passing false only clears isStart; blocksRaycasts is left as it is.
        isStart = flag;
        if (isStart)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    public void RetryGame()
    {
        Debug.Log("retry game hammer move");
        isStart = true;
        foreach (GameObject obj in hingeList)
        {
            // Each hinge is set back to 90 degrees about z.
            obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 90);
        }
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    // 投げる処理
    public void Throwing()
    {
        // Stops and unsimulates the head and every hinge so they hold still where they are.
        rd.velocity = Vector2.zero;
        rd.simulated = false;
        foreach (GameObject obj in hingeList)
        {
            obj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            obj.GetComponent<Rigidbody2D>().simulated = false;
        }
    }

    // 状態をはじめの状態に戻す
    public void SetDefaultPosition()
    {
        hammerHead.transform.position = startPos;
        int i = 0;
        foreach (GameObject obj in hingeList)
        {
            obj.GetComponent<Rigidbody2D>().simulated = true;
            obj.transform.position = startPosList[i];
            i++;
        }
        rd.simulated = true;
        // Re-enables the last hinge's joint, reattaching that link of the chain.
        lastHinge.GetComponent<HingeJoint2D>().enabled = true;
        posX = 0;
        posY = 0;
        previousPos = Vector2.zero;
        dragBeforePos = Vector2.zero;
        localPos = Vector3.zero;
        dragging = false;
        // forceScale is zeroed here, but OnBeginDrag sets it to 50 again before any force is
        // applied.
        forceScale = 0f;
        throwing = false;
        PlayCanvas.gameObject.SetActive(true);
    }
}
