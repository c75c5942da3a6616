/*
 * Plays an automated tutorial for the hammer swing: a finger image moves onto the hammer, presses,
 * then circles so physics pushes the hammer head around, until a trigger reports enough passes and
 * a second hammer body is thrown. Enabling the object starts the chain StartHowToPlay,
 * BeginHowToPlay, MoveStart, after which FixedUpdate does the circling while isRotating is set.
 * HammerHowToPlayTrigger calls ThrowStartBefore and ThrowStart, and UnTapThrow and ThrowHammer
 * then swap the canvases and launch through HammerGroundMove. EndDescription stops the motion,
 * resets the trigger and puts every body back in a fixed layout so the sequence can run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HammerHowToPlay : MonoBehaviour
{
    public Toggle DescriptionSkipToggle;
    public GameObject yubiObj;
    private Image yubiImage;
    public HammerHowToPlayTrigger trigger;
    public GameObject player;

    public GameObject hammerChild1;
    public GameObject hammerChild2;
    public GameObject hammerChild3;
    public GameObject hammerChild4;
    public GameObject hammerChild5;
    public GameObject hammerChild6;
    public GameObject hammer2Head;
    public GameObject hammer2Child1;
    public GameObject hammer2Child2;
    public GameObject hammer2Child3;
    public GameObject hammer2Child4;
    public GameObject hammer2Child5;
    public GameObject hammer2Child6;

    public Canvas throwBeforeCanvas;
    public Canvas throwCanvas;
    public GameObject hammerMoveObj;
    public GameObject powerBackObj;
    public GameObject hammerHeadObj;
    public GameObject hammerHeadTapObj;
    public GameObject throwStartLine;
    public GameObject throwEndLine;
    private Rigidbody2D rd;
    private Vector3 beforePos;

	public Text howToTextSub;

    private float speed;
    private bool isRotating;
    private float length;
    private float hammerHeadSpeed;
    private float rotateTime;
    private float direction;

    // Use this for initialization
    void Start()
    {
        DescriptionSkipToggle.gameObject.SetActive(true);
        speed = 1f;
        hammerHeadSpeed = 0.5f;
        rotateTime = 0f;
        rd = hammerHeadObj.GetComponent<Rigidbody2D>();
        yubiImage = yubiObj.gameObject.GetComponent<Image>();
        // Radius of the finger's circle; a power background 500 units wide gives a radius of 200.
        length = powerBackObj.GetComponent<RectTransform>().sizeDelta.x / 2.5f;
    }

    void FixedUpdate()
    {
        if (isRotating)
        {
            // Both values grow by 0.0007 per physics step, so the circle speeds up and the push
            // gets stronger the longer the rotation lasts; after 1000 steps each has grown by 0.7.
            speed += 0.0007f;
            hammerHeadSpeed += 0.0007f;
            rotateTime += Time.deltaTime;
            // The finger moves on a circle of radius length around a fixed local offset, with the
            // phase shifted by direction from MoveStart.
            float offsetX = (Mathf.Sin(rotateTime * speed - direction) * length);
            float offsetY = (Mathf.Cos(rotateTime * speed - direction) * length);
            yubiObj.transform.localPosition = new Vector3(offsetX + 39, offsetY - 161, 0);
            // beforePos is fixed when MoveStart runs, so the force on the hammer head points from
            // the finger's starting spot to its current spot, scaled by hammerHeadSpeed.
            rd.AddForce(new Vector2(yubiObj.transform.localPosition.x - beforePos.x, yubiObj.transform.localPosition.y - beforePos.y) * hammerHeadSpeed);
        }
    }

    void OnEnable()
    {
        StartHowToPlay();
    }

    public void StartHowToPlay()
    {
        // Japanese and Simplified Chinese text goes through TextLocalizer; every other system
        // language writes English to the Text directly.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ハンマーをタップして回転しよう");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("点击锤子并旋转");
        }
        else
        {
            howToTextSub.text = "Tap the hammer and rotate it.";
        }
        StartCoroutine(BeginHowToPlay());
    }

    /// <summary>
    /// Clears the rotation values to their Start values and resets the trigger's hit count. It then
    /// turns off simulation on the player and on both hammers' bodies before SetDefaultPosition
    /// places them and turns simulation back on.
    /// </summary>
    public void EndDescription()
    {
        isRotating = false;
        speed = 1f;
        hammerHeadSpeed = 0.5f;
        rotateTime = 0f;
        trigger.ResetTrigger();
        player.GetComponent<Rigidbody2D>().simulated = false;
        hammerHeadObj.GetComponent<Rigidbody2D>().simulated = false;
        hammerChild1.GetComponent<Rigidbody2D>().simulated = false;
        hammerChild2.GetComponent<Rigidbody2D>().simulated = false;
        hammerChild3.GetComponent<Rigidbody2D>().simulated = false;
        hammerChild4.GetComponent<Rigidbody2D>().simulated = false;
        hammerChild5.GetComponent<Rigidbody2D>().simulated = false;
        hammerChild6.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Head.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Child1.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Child2.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Child3.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Child4.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Child5.GetComponent<Rigidbody2D>().simulated = false;
        hammer2Child6.GetComponent<Rigidbody2D>().simulated = false;
        throwBeforeCanvas.gameObject.SetActive(true);
        throwCanvas.gameObject.SetActive(false);
        SetDefaultPosition();
    }

    // Positionをはじめの位置にセットする
    private void SetDefaultPosition()
    {
        // FinishThrow runs only while the thrown hammer still moves, stopping it and its hinges
        // before the scene is laid out again.
        if (hammerMoveObj.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        {
            hammerMoveObj.GetComponent<HammerGroundMove>().FinishThrow();
        }
        // Uses the same finger colour, scale and hidden OnScreen child as ThrowStart, so a restart
        // begins from the released pose.
        yubiImage.color = new Color(1, 1, 1, 0.50196078f);
        yubiObj.transform.position = new Vector3(969, 209, 0);
        yubiObj.transform.localScale = new Vector3(1, 1, 1);
        yubiObj.transform.Find("OnScreen").gameObject.SetActive(false);
        player.transform.position = new Vector3(960, 576, 0);

        hammerHeadObj.transform.position = new Vector3(1366, 763, 0);
        hammerChild1.transform.position = new Vector3(1266, 685, 0);
        hammerChild2.transform.position = new Vector3(1203, 651, 0);
        hammerChild3.transform.position = new Vector3(1140, 622, 0);
        hammerChild4.transform.position = new Vector3(1083, 603, 0);
        hammerChild5.transform.position = new Vector3(1021, 576, 0);
        hammerChild6.transform.position = new Vector3(965, 563, 0);
        hammer2Head.transform.position = new Vector3(413.3f, 373, 0);
        hammer2Child1.transform.position = new Vector3(343, 307, 0);
        hammer2Child2.transform.position = new Vector3(299, 270.3f, 0);
        hammer2Child3.transform.position = new Vector3(252, 227, 0);
        hammer2Child4.transform.position = new Vector3(198, 190, 0);
        hammer2Child5.transform.position = new Vector3(151, 141, 0);
        hammer2Child6.transform.position = new Vector3(100, 100, 0);
        // Simulation is switched on only after every position is written, so each body restarts
        // from the fixed layout.
        player.GetComponent<Rigidbody2D>().simulated = true;
        hammerHeadObj.GetComponent<Rigidbody2D>().simulated = true;
        hammerChild1.GetComponent<Rigidbody2D>().simulated = true;
        hammerChild2.GetComponent<Rigidbody2D>().simulated = true;
        hammerChild3.GetComponent<Rigidbody2D>().simulated = true;
        hammerChild4.GetComponent<Rigidbody2D>().simulated = true;
        hammerChild5.GetComponent<Rigidbody2D>().simulated = true;
        hammerChild6.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Head.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Child1.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Child2.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Child3.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Child4.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Child5.GetComponent<Rigidbody2D>().simulated = true;
        hammer2Child6.GetComponent<Rigidbody2D>().simulated = true;
    }

    // 説明を始める
    IEnumerator BeginHowToPlay()
    {
        // The finger waits one second, glides to the tap point over two seconds, then plays the
        // press and hands over to MoveStart.
        yield return new WaitForSeconds(1f);
		Debug.Log (yubiObj.transform.position);
		yubiObj.transform.DOMove(hammerHeadTapObj.transform.position, 2f).OnComplete(() =>
            {
                // 押している動作
                yubiObj.transform.DOScale(new Vector3(0.7f, 0.7f, 1f), 0.2f);
                DOTween.ToAlpha(() => yubiImage.color, color => yubiImage.color = color, 255f, 0.2f);
                yubiObj.transform.Find("OnScreen").gameObject.SetActive(true);
                StartCoroutine(MoveStart());
            });
    }

    /// <summary>
    /// Called by the trigger on the player's fourth pass to show the release hint.
    /// </summary>
    public void ThrowStartBefore(){
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ちょうどいい角度で指を離してハンマーを投げよう");
		}
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
		{
			howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让我们以恰好的角度释放你的手指，然后扔一个锤子");
		}
		else
		{
			howToTextSub.text = "Let's release your finger at just right angle and throw a hammer.";
		}
    }

    /// <summary>
    /// Called on the fifth pass. Clearing isRotating ends the force in FixedUpdate, and the finger
    /// returns to its released look before the delayed throw.
    /// </summary>
    public void ThrowStart()
    {
        isRotating = false;
        yubiObj.transform.Find("OnScreen").gameObject.SetActive(false);
        yubiObj.transform.localScale = new Vector3(1, 1, 1);
        yubiImage.color = new Color(1, 1, 1, 0.50196078f);
        StartCoroutine(UnTapThrow());
    }

    IEnumerator UnTapThrow()
    {
        // Waits 0.2 seconds before swapping the pre-throw canvas for the throw canvas, then starts
        // the throw.
        yield return new WaitForSeconds(0.2f);
        throwBeforeCanvas.gameObject.SetActive(false);
        throwCanvas.gameObject.SetActive(true);
        StartCoroutine(ThrowHammer());
    }

    // ハンマーを飛ばす
    IEnumerator ThrowHammer()
    {
        // After another 0.5 seconds it launches the ground hammer at power 5000 and 45 degrees,
        // then shows the skip toggle again.
        yield return new WaitForSeconds(0.5f);
        hammerMoveObj.GetComponent<HammerGroundMove>().ThrowHammer(5000f, 45f);
        DescriptionSkipToggle.gameObject.SetActive(true);
    }

    // ドラッグを開始する
    IEnumerator MoveStart()
    {
        yield return new WaitForSeconds(1f);
		// beforePos is the reference point for the force in FixedUpdate. direction is the finger's
		// angle in degrees around the power background, taken from world positions: 0 when the
		// finger is straight to the right, 90 when it is straight above.
		beforePos = yubiObj.transform.localPosition;
		Vector2 diff = yubiObj.transform.position - powerBackObj.transform.position;
		Vector2 vec = new Vector2(diff.x, diff.y).normalized;
		direction = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
		Debug.Log(direction);
		isRotating = true;
    }
}
