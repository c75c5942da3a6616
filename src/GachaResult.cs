/*
 * Drives a gacha capsule on screen. As the main result it rolls a tier, tints its lower half and
 * drops under gravity. Once hit, it asks GachaItemManager for the prize sprite, then enlarges,
 * centres and opens to show it before reporting to the controller. A ten-pull stores ten tiers and
 * reveals them one by one, last stored first, by calling HitGachaTrigger again after each reveal.
 * Other instances are decorative balls pushed around at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GachaResult : MonoBehaviour {
    public bool isMainResult;
    public GachaGameController gameController;
    public GameObject GachaCanvas;
    public GameObject resultTop;
    public GameObject resultBottom;
    public GameObject resultObj;
    public Sprite[] normalImageList;
    public Sprite[] goldImageList;
    public Sprite[] rainbowImageList;
    Rigidbody2D rgbd;

    RectTransform resultRect;
    Vector3 resultScale;
    RectTransform resultTopRect;
    RectTransform resultBottomRect;
    Vector2 resultTopStartPos = Vector2.zero;
    Vector2 resultBottomStartPos = Vector2.zero;
    Camera mainCamera;

    bool isHit;
    int resultValue;
    int effectType;
    int[] tenGachaEffectTypeList;
    int tenGachaCount;

	// Use this for initialization
	void Start () {
        // Sprite lists are taken from the GachaItemManager singleton instance.
        normalImageList = GachaItemManager.Instance.normalImageList;
        goldImageList = GachaItemManager.Instance.goldImageList;
        rainbowImageList = GachaItemManager.Instance.rainbowImageList;

        if (isMainResult) {
            var camera = GameObject.Find ("Main Camera");
            mainCamera = camera.GetComponent<Camera> ();
            rgbd = GetComponent<Rigidbody2D> ();
            resultRect = GetComponent<RectTransform> ();
            resultScale = transform.localScale;
            resultTopRect = resultTop.GetComponent<RectTransform> ();
            resultBottomRect = resultBottom.GetComponent<RectTransform> ();
        } else {
            rgbd = GetComponent<Rigidbody2D> ();
            StartCoroutine (BallMoveStart ());
        }
		
	}

    IEnumerator BallMoveStart () {
        yield return new WaitForSeconds (1.0f);
        rgbd.AddForce (Vector2.up * 10.0f);
        rgbd.AddForce (Vector2.right * 10.0f);
        StartCoroutine (MoveBall ());
    }

    IEnumerator MoveBall () {
        float power = 150.0f;
        while (true) {
            yield return new WaitForSeconds (0.5f);
            // Int Random.Range excludes the upper bound, giving 1 to 4. Cases 1 and 2 both push
            // up, so up is chosen half the time and right or left a quarter each.
            int direction = Random.Range (1, 5);
            switch (direction) {
                case 1:
                    rgbd.AddForce (Vector2.up * power);
                    break;
                case 2:
                    rgbd.AddForce (Vector2.up * power);
                    break;
                case 3:
                    rgbd.AddForce (Vector2.right * power);
                    break;
                case 4:
                    rgbd.AddForce (Vector2.left * power);
                    break;
            }
        }
    }

    public void StartGachaResult (bool isTenGacha = false) {
        // Values run from 1 to 100. The 75 that are not multiples of 4 give tier 1. Of the 25
        // multiples, the 17 from 36 to 100 give tier 2 and the 8 from 4 to 32 give tier 3; for
        // example, 40 gives tier 2 and 28 gives tier 3.
        resultValue = Random.Range (1, 101);
        Debug.Log ("Gacha result : " + resultValue);

        if (resultValue % 4 == 1 || resultValue % 4 == 2 || resultValue % 4 == 3) {
            effectType = 1;
            resultBottom.GetComponent<Image> ().color = new Color (1, 0, 0);
        } else if (resultValue > 35) {
            effectType = 2;
            resultBottom.GetComponent<Image> ().color = new Color (184 / 255.0f, 165 / 255.0f, 165 / 255.0f);
        } else {
            effectType = 3;
            resultBottom.GetComponent<Image> ().color = new Color (233 / 255.0f, 216 / 255.0f, 0 / 255.0f);
        }

        if (isTenGacha) {
            // Tiers for a ten-pull are stored in order at tenGachaCount, which counts up here and
            // is counted back down as each capsule is revealed.
            if (tenGachaEffectTypeList == null) {
                tenGachaEffectTypeList = new int[10];
            }
            tenGachaEffectTypeList[tenGachaCount] = effectType;
                
            tenGachaCount++;
        }

        StartCoroutine (ResultGravity ());
    }

    IEnumerator ResultGravity () {
        yield return new WaitForSeconds (0.5f);
        // Gravity is switched on only after a half-second pause, letting the capsule fall.
        rgbd.gravityScale = 0.7f;
    }

    public void HitGachaTrigger (bool isTenGacha = false) {
        Sprite itemSprite = null;
        if (isTenGacha) {
            // Decrementing first makes tenGachaCount the index of the latest unrevealed tier, so
            // reveals run from the tenth stored tier back to the first.
            tenGachaCount--;
            resultObj.SetActive (false);
            itemSprite = GachaItemManager.Instance.SetGachaResult (tenGachaEffectTypeList[tenGachaCount]);
        } else {
            itemSprite = GachaItemManager.Instance.SetGachaResult (effectType);
        }
        resultObj.GetComponent<Image>().sprite = itemSprite;
        StartCoroutine (OpenCover (isTenGacha));
    }

    IEnumerator OpenCover (bool isTenGacha) {
        // After the first of ten reveals, tenGachaCount is below 9, so later reveals wait half as
        // long and take the short path below.
        if (isTenGacha && tenGachaCount < 9) {
            yield return new WaitForSeconds (0.5f);
        } else {
            yield return new WaitForSeconds (1.0f);
        }

        var afterScale = resultScale * 2;
        // Gravity and the collider are turned off so the capsule stops falling and cannot register
        // another hit while it is animated to the centre, drawn above its siblings.
        rgbd.gravityScale = 0;
        GetComponent<BoxCollider2D> ().enabled = false;
        transform.SetAsLastSibling ();
        resultRect.DOScale (afterScale, 2.0f);
        float resultMoveTime = 2.5f;
        if (isTenGacha) {
            transform.localScale = resultScale;

            resultObj.SetActive (true);
            effectType = tenGachaEffectTypeList[tenGachaCount];

            if (isTenGacha && tenGachaCount < 9) {
                gameController.SetEffect (effectType);
                resultMoveTime = 1.0f;
            }
        }
        resultRect.DOLocalMove (Vector3.zero, resultMoveTime).OnComplete (() => {
            // The short path gives a quick pop of the prize, then either the final report once the
            // count reaches 0 or the next reveal.
            if (isTenGacha && tenGachaCount < 9) {
                resultObj.GetComponent<RectTransform>().DOScale (3, 0.2f).OnComplete (() => {
                    bool mainResult = false;
                    if (effectType == 1) {
                        mainResult = true;
                    }
                    if (tenGachaCount < 1) {
                        gameController.GotGacha (mainResult);
                    } else if (isTenGacha) {
                        HitGachaTrigger (true);
                    }
                });
            } else {
                // The long path is used for single pulls and for the first of ten: it shakes,
                // shows the tier effect, slides the halves apart and slowly enlarges the prize.
                // Only tier 1 is reported to GotGacha as true.
                resultRect.DOShakePosition (2.0f, 1, 10, 90).OnComplete (() => {
                    gameController.SetEffect (effectType);
                    transform.localPosition = Vector3.zero;
                    resultTopRect.DOLocalMoveY (getScreenTopLeft ().y, 5.0f);
                    resultBottomRect.DOLocalMoveY (getScreenBottomRight ().y, 5.0f);
                    resultObj.GetComponent<RectTransform>().DOScale (3, 3.0f).OnComplete (() => {
                        bool mainResult = false;
                        if (effectType == 1) {
                            mainResult = true;
                        }
                        if (isTenGacha) {
                            HitGachaTrigger (true);
                        } else {
                            gameController.GotGacha (mainResult);
                        }
                    });
                });
                Debug.Log("gacha end #######");
            }
        });
    }

    Vector3 getScreenTopLeft () {
        // This is the world point of the screen's bottom-left corner with its y negated; the top
        // half slides to this y.
        var point = mainCamera.ScreenToWorldPoint (Vector3.zero);
        point.Scale (new Vector3 (1, -1, 1));
        return point;
    }

    Vector3 getScreenBottomRight () {
        // Likewise, the top-right corner with its y negated gives the y that the bottom half
        // slides to.
        var point = mainCamera.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
        point.Scale (new Vector3 (1, -1, 1));
        return point;
    }
}
