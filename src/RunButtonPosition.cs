/*
 * Lets the player drag the run button and resize it with a slider. Start restores the position and
 * size from PlayerPrefs, falling back to (700, -300) and 300 by 300. The drag handlers keep the
 * grab offset so the button doesn't jump under the finger.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RunButtonPosition : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Slider sizeSlider;

    private Vector2 startPoint;
    private Vector2 endPoint;
    private Vector3 diffPos;
    private float x;
    private float y;
    private RectTransform rect;
    // Use this for initialization
    void Start () {
        rect = GetComponent<RectTransform>();
        x = PlayerPrefs.GetFloat(Constants.runButtonPosX, 700);
        y = PlayerPrefs.GetFloat(Constants.runButtonPosY, -300);
        transform.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(PlayerPrefs.GetFloat(Constants.runButtonScaleX, 300), PlayerPrefs.GetFloat(Constants.runButtonScaleY, 300));
        sizeSlider.value = rect.sizeDelta.x / 600;
    }


    public void OnBeginDrag(PointerEventData eventData) {
        startPoint = eventData.pressPosition;
        // Offset from the press point to the button, added back on every drag step.
        diffPos = transform.position - (Vector3)startPoint;
    }

    public void OnDrag(PointerEventData eventData) {
        endPoint = eventData.position;
        transform.position = endPoint + (Vector2)diffPos;
    }

    public void OnEndDrag(PointerEventData eventData) {
        transform.position = endPoint + (Vector2)diffPos;
    }

    public void UpdateScaling() {
        // Inverse of the mapping in Start: a slider value of 0.5 gives 0.5 * 2 * 300 = 300, the
        // default size, and 1 gives 600.
        float scaling = sizeSlider.value * 2 * 300;
        rect.sizeDelta = new Vector2(scaling, scaling);
    }

    public Vector2 GetButtonScale() {
        return rect.sizeDelta;
    }
}
