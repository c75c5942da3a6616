/*
 * Detects sweeping strokes dragged across this UI rectangle and speeds up the stone. OnBeginDrag
 * records where the stroke starts and scales the boosts from the stone's base power. OnDrag keeps
 * the brush under the finger and, each time vertical direction reverses, judges the midpoint of
 * the stroke just finished. _judgeSweeping applies the boost when that midpoint falls in a window
 * relative to the stone, pushing y toward the side swept.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CurlingSweeping : MonoBehaviour,
                       IBeginDragHandler , IDragHandler , IEndDragHandler
{
    public GameObject curlingObj;
    private CurlingController curling;
    public GameObject brushObj;
    private Vector3 brushPos;
    private Camera mainCamera;
    private float verticalLen;//縦の長さ
    private float horizontalLen;//横の長さ
    private float verticalLimitMin;//判定許容範囲下
    private float verticalLimitMax;//判定許容範囲上
    private float horizontalLimitMin;//判定許容範囲下
    private float horizontalLimitMax;//判定許容範囲上

    private enum PosStatus {
        none, upping, downing
    }

    private PosStatus posStatus;

    private Vector3 localPos;

    private float posX;
    private float posY;

    private Vector2 startPos;
    private Vector2 endPos;

    private float powerUpX = 0;
    private float powerUpY = 0;

    private void Start ()
    {
        GameObject mainCameraObj = GameObject.Find ("Main Camera");
        mainCamera = mainCameraObj.GetComponent<Camera>();
        curling = curlingObj.GetComponent<CurlingController>();
        // The y mirroring in both helpers cancels here, so these are the visible world height and
        // width; the vertical window becomes 10% of the height, e.g. 1 unit for a 10-unit-tall
        // view.
        verticalLen = getScreenTopLeft().y - getScreenBottomRight().y;
        horizontalLen = getScreenBottomRight().x - getScreenTopLeft().x;
        verticalLimitMax = verticalLen * 0.1f;
        horizontalLimitMax = horizontalLen * 0.06f;
        horizontalLimitMax = horizontalLen * 0.2f;
    }
     
    public void OnBeginDrag (PointerEventData e) {
        // Boosts scale with the stone's current base power: a base of 2 gives 3 in x and 6 in y.
        powerUpX = curling.GetCurlingBasePower() * 1.5f;
        powerUpY = curling.GetCurlingBasePower() * 3.0f;
        posStatus = PosStatus.none;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(
                GetComponent<RectTransform>(),
                e.position,
                Camera.main,
                out localPos);
        brushObj.SetActive(true);
        brushObj.transform.localPosition = localPos;
        // startPos marks where the current stroke began; posX and posY hold the previous drag
        // point for the direction checks.
        startPos = localPos;
        posX = localPos.x;
        posY = localPos.y;
   }
     
   public void OnDrag (PointerEventData e)
   {
       RectTransformUtility.ScreenPointToWorldPointInRectangle(
           GetComponent<RectTransform>(),
           e.position,
           Camera.main,
           out localPos);
        brushPos = localPos;
        brushPos.y += 1.5f;
        brushObj.transform.localPosition = brushPos;
       // ストーンと指の座標を比較してスイープ判定する
        if (localPos.y > posY) {
            if (posStatus == PosStatus.downing)
            {
                _judgeSweeping((startPos.x + localPos.x) / 2.0f, (startPos.y + localPos.y) / 2.0f);
                posStatus = PosStatus.none;
                startPos = localPos;
            }
            else if (posStatus != PosStatus.upping)
            {
                posStatus = PosStatus.upping;
            }
        }
        else {
            // The mirrored case, an upward stroke turned downward; otherwise the state simply
            // becomes downing.
            if(posStatus == PosStatus.upping) {
                posStatus = PosStatus.none;
                _judgeSweeping((localPos.x + startPos.x) / 2.0f, (localPos.y + startPos.y) / 2.0f);
                startPos = localPos;
            }
            else if (posStatus != PosStatus.upping)
            {
                posStatus = PosStatus.downing;
            }
        }
        posX = localPos.x;
        posY = localPos.y;
    }
     
    public void OnEndDrag (PointerEventData e)
    {
        // Hides the brush; endPos is recorded, but a stroke still in progress is not judged.
        brushObj.SetActive(false);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(
                GetComponent<RectTransform>(),
                e.position,
                Camera.main,
                out localPos);
        endPos = localPos;
    }

    private void _judgeSweeping(float sweepPosX, float sweepPosY) {
        var stonePosX = curlingObj.transform.localPosition.x;
        // The x test uses the stone's local position and the y test its world position. Example:
        // with stone y 0 and verticalLimitMax 1, a midpoint at y 0.5 adds powerUpX and +powerUpY,
        // one at -0.5 adds powerUpX and -powerUpY, and one at 1.2 adds nothing.
        if (stonePosX + horizontalLimitMin < sweepPosX && stonePosX + horizontalLimitMax > sweepPosX)
        {
            var stonePosY = curlingObj.transform.position.y;
            if (stonePosY - verticalLimitMax < sweepPosY && stonePosY + verticalLimitMax > sweepPosY)
            {
                if (stonePosY < sweepPosY)
                {
                    curling.SpeedUpX(powerUpX);
                    curling.SpeedUpY(powerUpY);
                }
                else
                {
                    curling.SpeedUpX(powerUpX);
                    curling.SpeedUpY(powerUpY * -1.0f);
                }
            }
        }
    }

    private void _judgeSweepingHorizontal(float sweepPosX) {
        var stonePosX = curlingObj.transform.localPosition.x;
        if (stonePosX + horizontalLimitMin < sweepPosX && stonePosX + horizontalLimitMax > sweepPosX)
        {
            curling.SpeedUpX(1.5f);
        }
    }

    private void _judgeSweepingVertical(float sweepPosY) {
        var stonePosY = curlingObj.transform.position.y;
        if (stonePosY - verticalLimitMax < sweepPosY && stonePosY + verticalLimitMax > sweepPosY)
        {
            if (stonePosY < sweepPosY)
            {
                Debug.Log("speedUpY +++");
                curling.SpeedUpY(2.0f);
            }
            else
            {
                Debug.Log("speedUpY ---");
                curling.SpeedUpY(-2.0f);
            }
        }
    }
    /** 画面の左上座標を返す */
    private Vector3 getScreenTopLeft () {
        // Screen point (0,0) is the bottom-left pixel; negating its world y makes the differences
        // taken between the two helpers come out positive.
        Vector3 p = mainCamera.ScreenToWorldPoint(Vector3.zero);
        p.Scale(new Vector3(1,-1,1));
        return p;
    }

    /** 画面の右下座標を返す */
    private Vector3 getScreenBottomRight () {
        Vector3 p = mainCamera.ScreenToWorldPoint(
            new Vector3 (Screen.width, Screen.height, 0)
        );
        p.Scale(new Vector3(1,-1,1));
        return p;
    }
}
