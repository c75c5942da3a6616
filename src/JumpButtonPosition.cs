/*
 * Lets the player drag the jump button and resize it with a slider, loading its saved position and
 * size at start; GetButtonScale exposes the size for saving elsewhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JumpButtonPosition : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector2 startPoint;
    private Vector2 endPoint;
    private Vector3 diffPos;
    private float x;
    private float y;
    private RectTransform rect;
    public Slider sizeSlider;


    // Use this for initialization
    void Start()
    {
        rect = GetComponent<RectTransform>();

        x = PlayerPrefs.GetFloat(Constants.jumpButtonPosX, -700);
        y = PlayerPrefs.GetFloat(Constants.jumpButtonPosY, -300);
        this.transform.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(PlayerPrefs.GetFloat(Constants.jumpButtonScaleX, 300), PlayerPrefs.GetFloat(Constants.jumpButtonScaleY, 300));
        // The slider maps 0 to 1 onto 0 to 600 pixels, so a saved width of 300 gives 0.5.
        sizeSlider.value = rect.sizeDelta.x / 600.0f;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPoint = eventData.pressPosition;
        // Keeping the offset between the press point and the button stops it from snapping its
        // centre to the pointer.
        diffPos = transform.position - new Vector3(startPoint.x, startPoint.y, 0.0f);
    }

    public void OnDrag(PointerEventData eventData)
    {
        endPoint = eventData.position;
        transform.position = endPoint + new Vector2(diffPos.x, diffPos.y);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = endPoint + new Vector2(diffPos.x, diffPos.y);
    }

    public void UpdateScaling()
    {
        // Inverse of the Start mapping: 0.5 × 2 × 300 = 300, always a square.
        var size = sizeSlider.value * 2 * 300;
        rect.sizeDelta = new Vector2(size, size);

    }

    public Vector2 GetButtonScale()
    {
        return rect.sizeDelta;
    }
}
