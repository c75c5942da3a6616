/*
 * Places one on-screen control from values saved in PlayerPrefs, choosing the key set by whichever
 * role flag is ticked. _setButton reads position and size, applies per-role offsets, then writes
 * the local position and, except for the two timing roles, the RectTransform size. It runs from
 * both Start and OnEnable, so re-enabling the object picks up newly saved values.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetButtonPosition : MonoBehaviour
{
    /// <summary>
    /// Role flags are tested in this order and the first true one wins; with none set, the fields
    /// keep their earlier values, which are zero on the first call, giving position (0, 0) and zero
    /// size.
    /// </summary>
    public bool isRunButton;
    public bool isJumpButton;
    public bool isTimingSlider;

    public bool isTimingButton;

    public bool isRightButton;
    public bool isLeftButton;

    float x;
    float y;
    float sizeX;
    float sizeY;

    // Start is called before the first frame update
    void Start()
    {
        _setButton();
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start on the first activation, so the layout is applied
        // twice then and once more on each later re-enable.
        _setButton();        
    }

    private void _setButton()
    {
        if (isRunButton)
        {
            x = PlayerPrefs.GetFloat(Constants.runButtonPosX, 700); 
            y = PlayerPrefs.GetFloat(Constants.runButtonPosY, -300);
            sizeX = PlayerPrefs.GetFloat(Constants.runButtonScaleX, 300);
            sizeY = PlayerPrefs.GetFloat(Constants.runButtonScaleY, 300);
        }
        else if (isJumpButton)
        {
            x = PlayerPrefs.GetFloat(Constants.jumpButtonPosX, -700);
            y = PlayerPrefs.GetFloat(Constants.jumpButtonPosY, -300);
            sizeX = PlayerPrefs.GetFloat(Constants.jumpButtonScaleX, 300);
            sizeY = PlayerPrefs.GetFloat(Constants.jumpButtonScaleY, 300);
        }
        else if (isTimingSlider)
        {
            // Slider and timing button read the same stored anchor; with the default y of 0 the
            // slider lands at 94 and the button at -363, 457 units apart wherever the anchor is
            // moved.
            x = PlayerPrefs.GetFloat(Constants.timingButtonPosX, 821);
            y = PlayerPrefs.GetFloat(Constants.timingButtonPosY, 0);
            y += 94;
        }
        else if (isTimingButton)
        {
            x = PlayerPrefs.GetFloat(Constants.timingButtonPosX, 821);
            y = PlayerPrefs.GetFloat(Constants.timingButtonPosY, 0);
            y -= 363;
        }
        else if (isRightButton)
        {
            x = PlayerPrefs.GetFloat(Constants.rightLeftButtonPosX, 604);
            y = PlayerPrefs.GetFloat(Constants.rightLeftButtonPosY, -249);

            // Only a stored value of exactly 1 flips the vertical offset; the unset default 2
            // counts as not reversed. With defaults (604, -249, scale 1) the right button lands at
            // (754, -186.5), or (754, -311.5) when reversed.
            if(PlayerPrefs.GetInt(Constants.rightLeftButtonReverse, 2) == 1)
            {
                Debug.Log("reverse ");
                x += (150 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
                y -= (62.5f * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
            }
            else
            {
                Debug.Log("no reverse ");
                x += (150 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
                y += (62.5f * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
            }
            // Scale 1.5 gives 450 by 450, and the offsets above grow with it.
            sizeX = 300 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1);
            sizeY = 300 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1);
        }
        else if (isLeftButton)
        {
            x = PlayerPrefs.GetFloat(Constants.rightLeftButtonPosX, 604);
            y = PlayerPrefs.GetFloat(Constants.rightLeftButtonPosY, -249);

            // Opposite of the right button: x moves left by 150 times scale and y takes the other
            // sign, so with defaults the unreversed left button sits at (454, -311.5).
            if (PlayerPrefs.GetInt(Constants.rightLeftButtonReverse, 2) == 1)
            {
                x -= (150 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
                y += (62.5f * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
            }
            else
            {                
                x -= (150 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
                y -= (62.5f * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1));
            }
            sizeX = 300 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1);
            sizeY = 300 * PlayerPrefs.GetFloat(Constants.rightLeftButtonScale, 1);
        }
       

        transform.localPosition = new Vector3(x, y, 0);
        if (isTimingButton == false && isTimingSlider == false)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(sizeX, sizeY);
        }
    }
}
