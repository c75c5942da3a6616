/*
 * Lays out one arm of a four-arm pad around a stored centre and size, picking the arm by type 1 to
 * 4; any other value leaves the object untouched. It runs only in Start, so values saved later are
 * not applied until the object starts again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetButtonPositionJuuji : MonoBehaviour
{
    public int type;

    float x;
    float y;
    float sizeX;
    float sizeY;

    // Start is called before the first frame update
    void Start()
    {        
        // With the default 280, the ratio size / 280 is 1; arms are 50 by 130 or 130 by 50 times
        // that ratio, and each sits 98, 112, 102 or 108 times the ratio, divided by 1.13, from the
        // centre.
        sizeX = PlayerPrefs.GetFloat("JuujiButtonSizeX", 280);
        sizeY = PlayerPrefs.GetFloat("JuujiButtonSizeY", 280);
        switch (type)
        {
            case 1:
                //上ボタン
                x = PlayerPrefs.GetFloat("JuujiButtonX", -276);
                // Defaults differ per case, but once saved all four read the same JuujiButtonX/Y
                // pair. With defaults, case 1 lands at (-279, about 69.7), since 98 / 1.13 is
                // about 86.7.
                y = PlayerPrefs.GetFloat("JuujiButtonY", -17);
                GetComponent<RectTransform>().sizeDelta = new Vector2(50 *(sizeX / 280), 130 * (sizeY / 280));
                transform.localPosition = new Vector3(x - 3, y+98 * (sizeY / 280) / 1.13f);
                break;
            case 2:
                //下ボタン
                x = PlayerPrefs.GetFloat("JuujiButtonX", -276);
                y = PlayerPrefs.GetFloat("JuujiButtonY", -170);
                GetComponent<RectTransform>().sizeDelta = new Vector2(50 * (sizeX / 280), 130 * (sizeY / 280));
                transform.localPosition = new Vector3(x-3, y-112 * (sizeY / 280) / 1.13f);
                break;
            case 3:
                //右ボタン
                x = PlayerPrefs.GetFloat("JuujiButtonX", -199);
                y = PlayerPrefs.GetFloat("JuujiButtonY", -93);
                GetComponent<RectTransform>().sizeDelta = new Vector2(130 * (sizeX / 280), 50 * (sizeY / 280));
                transform.localPosition = new Vector3(x+102 * (sizeX / 280) / 1.13f, y-7);
                break;
            case 4:
                //左ボタン
                x = PlayerPrefs.GetFloat("JuujiButtonX", -352);
                y = PlayerPrefs.GetFloat("JuujiButtonY", -93);
                GetComponent<RectTransform>().sizeDelta = new Vector2(130 * (sizeX / 280), 50 * (sizeY / 280));
                transform.localPosition = new Vector3(x-108 * (sizeX / 280) / 1.13f, y-7);
                break;
            default: break;
        }
                
    }
}
