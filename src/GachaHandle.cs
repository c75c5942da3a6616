/*
 * Turns a drag on the gacha handle into a crank. Once the controller agrees to start a pull, each
 * clockwise step of the pointer around the drag's start point turns the handle 5 degrees. Past a
 * half turn, the controller is told to create the egg.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GachaHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GachaGameController gameController;
    Vector3 worldPos;
    float posX;
    float posY;
    bool dragging;

    Vector2 dragBeforePos;
    Vector2 previousPos;

    float beforeDirection;
    float direction;
    float rotation;
    Vector2 vec;
    RectTransform rect;

    void Start () {
        rect = GetComponent<RectTransform> ();
	}

    public void OnBeginDrag (PointerEventData e) {
        if (gameController.IsPlaying ()) {
            return;
        }

        if (!gameController.StartGache ()) {
            return;
        }

        dragging = true;
        // The pointer's world position at drag start becomes the pivot that later angles are
        // measured around.
        RectTransformUtility.ScreenPointToWorldPointInRectangle (rect, e.position, Camera.main, out worldPos);
        dragBeforePos = worldPos;
    }

    public void OnDrag (PointerEventData e) {
        if (!dragging)
            return;
        RectTransformUtility.ScreenPointToWorldPointInRectangle (rect, e.position, Camera.main, out worldPos);
        posX = worldPos.x - dragBeforePos.x;
        posY = worldPos.y - dragBeforePos.y;
        vec = new Vector2 (posX, posY).normalized;
        direction = Mathf.Atan2 (vec.y, vec.x) * Mathf.Rad2Deg;

        // Atan2 gives degrees in (-180, 180], and only a drop in angle (clockwise motion) counts.
        // Starting from 0, the 37th step reaches -185, which ends the drag and resets the
        // rotation.
        if (beforeDirection > direction) {
            rotation -= 5;
            if (rotation < -180) {
                dragging = false;
                rotation = 0;
                gameController.EggCreate ();
                return;
            }
            rect.localRotation = Quaternion.Euler (0, 0, rotation);
        }
        beforeDirection = direction;
    }

    public void OnEndDrag (PointerEventData e) {
        
    }
}
