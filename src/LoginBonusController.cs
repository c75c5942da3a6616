/*
 * Shows the login bonus canvas with a random eyebrow and mouth sprite and a backdrop whose alpha
 * is tweened; CloseCanvas hides it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoginBonusController : MonoBehaviour
{
    public Canvas LoginBonusCanvas;
    public Sprite[] eyeBrowImageList;
    public Sprite[] mouthImageList;
    public Animator eyeAnimator;
    public Image TransitionImage;
    public Image eyeBrowImage;
    public Image mouthImage;

    void OnEnable()
    {
        var x = LoginBonusCanvas.GetComponent<RectTransform>().localScale.x;
        var y = LoginBonusCanvas.GetComponent<RectTransform>().localScale.y;
        Debug.Log("scale : " + x + " : " + y);
        // Dividing screen pixels by the canvas scale gives canvas units, so the image covers the
        // screen: 1920 pixels at scale 1.5 becomes 1280.
        TransitionImage.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width / x, Screen.height / y);

        // Tweens the image alpha from its current value to the given one over 5 seconds.
        DOTween.ToAlpha(() => TransitionImage.color, color => TransitionImage.color = color, 0.3137255f, 5f);
        _setEyeBrowImage();
        _setMouthImage();
    }

    private void _setEyeBrowImage()
    {
        // Integer Random.Range excludes the upper bound, giving an index from 0 to Length-1; the
        // array needs at least one sprite.
        eyeBrowImage.sprite = eyeBrowImageList[Random.Range(0, eyeBrowImageList.Length)];
    }

    private void _setMouthImage()
    {
        mouthImage.sprite = mouthImageList[Random.Range(0, mouthImageList.Length)];
    }

    private IEnumerator FinishLoginBonusCanvas()
    {
        yield return new WaitForSeconds(5);
        LoginBonusCanvas.gameObject.SetActive(false);
    }

    public void CloseCanvas()
    {
        LoginBonusCanvas.gameObject.SetActive(false);
    }
}
