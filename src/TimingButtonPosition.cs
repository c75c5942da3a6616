/*
 * Lets the player drag the timing button to a new spot, starting from the position saved in
 * PlayerPrefs, or (821, 0) by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TimingButtonPosition : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    private Vector2 startPoint;
    private Vector2 endPoint;
    private Vector3 diffPos;
    private float x;
    private float y;

    void Start () {
        x = PlayerPrefs.GetFloat(Constants.timingButtonPosX, 821);
        y = PlayerPrefs.GetFloat(Constants.timingButtonPosY, 0);
        transform.localPosition = new Vector2(x, y);
    }

    public void OnBeginDrag(PointerEventData eventData) {
        startPoint = eventData.pressPosition;
        // Keeping the offset between the press point and the button holds the button under the
        // same spot of the finger while dragging.
        diffPos = transform.position - (Vector3)startPoint;
    }

    public void OnDrag(PointerEventData eventData) {
        endPoint = eventData.position;
        transform.position = endPoint + (Vector2)diffPos;
    }

    public void OnEndDrag(PointerEventData eventData) {
        transform.position = endPoint + (Vector2)diffPos;
    }
}
