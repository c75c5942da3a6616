/*
 * Lets the player drag the right/left button pair and resize it with a slider. Start restores the
 * position, scale and reverse setting from PlayerPrefs, falling back to (604, -249), scale 1 and
 * not reversed. The two buttons sit as SetButtonPosition places them in the game: 150 × scale to
 * each side and 62.5 × scale up or down, the right one higher unless reversed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RightAndLeftButtonPosition : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Slider sizeSlider;
    public Toggle reverseToggle;
    public RectTransform rightButton;
    public RectTransform leftButton;

    private Vector2 startPoint;
    private Vector2 endPoint;
    private Vector3 diffPos;
    private float x;
    private float y;
    private float scale;

    void Start () {
        x = PlayerPrefs.GetFloat(Constants.rightLeftButtonPosX, 604);
        y = PlayerPrefs.GetFloat(Constants.rightLeftButtonPosY, -249);
        transform.localPosition = new Vector3(x, y, 0);
        scale = PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1);
        // 0.5 で等倍、1 で2倍
        sizeSlider.value = scale / 2;
        // 1:反転 2:通常
        reverseToggle.isOn = PlayerPrefs.GetInt(Constants.rightLeftButtonReverse, 2) == 1;
        _setButtons();
    }

    public void OnBeginDrag(PointerEventData eventData) {
        startPoint = eventData.pressPosition;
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
        scale = sizeSlider.value * 2;
        _setButtons();
    }

    public void UpdateReverse() {
        _setButtons();
    }

    private void _setButtons() {
        float diffY = 62.5f * scale;
        if (reverseToggle.isOn) {
            diffY = -diffY;
        }
        rightButton.localPosition = new Vector3(150 * scale, diffY, 0);
        leftButton.localPosition = new Vector3(-150 * scale, -diffY, 0);
        rightButton.sizeDelta = new Vector2(300 * scale, 300 * scale);
        leftButton.sizeDelta = new Vector2(300 * scale, 300 * scale);
    }

    public float GetButtonScale() {
        return scale;
    }

    public int GetReverseFlag() {
        return reverseToggle.isOn ? 1 : 2;
    }
}
