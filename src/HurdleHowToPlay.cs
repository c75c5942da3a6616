/*
 * Plays a scripted tutorial each time the object is enabled. After a one-second pause a finger
 * sprite moves to the RUN button and then taps it repeatedly while the player runs and the track
 * scrolls left. When a separate trigger calls JumpButtonMoveStart, the tapping loop is stopped,
 * the hint text changes, the finger presses the JUMP button and the player jumps. Two seconds
 * after the jump the run stops and the skip toggle appears. EndDescription puts player, track and
 * finger back at fixed world positions.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HurdleHowToPlay : MonoBehaviour
{
    public Toggle DescriptionSkipToggle;

    public GameObject player;

    public GameObject yubiForRenda;

    public GameObject runButtonTop;
    public GameObject runButtonBottom;

    public GameObject jumpButtonTop;
    public GameObject jumpButtonBottom;

    private Vector3 yubiForRendaPos;

    public Text howToTextSub;


    public GameObject field;
    public GameObject field2;
    public GameObject fieldStartLine;
    /// <summary>
    /// Local positions cached so FixedUpdate can shift them each step and write them back to the
    /// transforms.
    /// </summary>
    private Vector2 fieldPos;
    private Vector2 fieldPos2;
    private Vector2 fieldStartLinePos;


    private Vector2 playerPos;

    /// <summary>
    /// Turned on when the run phase begins and off when the tutorial ends or is reset; FixedUpdate
    /// scrolls the track only while it is on.
    /// </summary>
    private bool isFieldMoving;

    /// <summary>
    /// Handle to the tapping loop, which never ends by itself; JumpButtonMoveStart stops it through
    /// this handle.
    /// </summary>
    private Coroutine MoveRendaButtonCrt;

    // Start is called before the first frame update
    void Start()
    {
        yubiForRendaPos = yubiForRenda.transform.localPosition;
        fieldPos = field.transform.localPosition;
        fieldPos2 = field2.transform.localPosition;
        fieldStartLinePos = fieldStartLine.transform.localPosition;
    }

    private void FixedUpdate()
    {
        if(isFieldMoving)
        {
            // All three pieces move 400 local units per second, so they stay aligned.
            // Time.deltaTime inside FixedUpdate is the fixed step, so at a 0.02 s step each piece
            // shifts 8 units.
            fieldPos.x -= Time.deltaTime * 400;
            fieldStartLinePos.x -= Time.deltaTime * 400;
            fieldPos2.x -= Time.deltaTime * 400;

            field.transform.localPosition = fieldPos;
            fieldStartLine.transform.localPosition = fieldStartLinePos;
            field2.transform.localPosition = fieldPos2;
        }
    }

    /// <summary>
    /// Because the tutorial starts on every enable, reopening the panel replays it from the first
    /// step.
    /// </summary>
    private void OnEnable()
    {
        StartHowToPlay();
    }

    public void StartHowToPlay()
    {
        // Japanese and Simplified Chinese go through the TextLocalizer on the same Text; every
        // other system language gets English written straight to the Text.
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("RUNボタンタップでとにかく走ろう");
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("无论如何，让我们按下RUN按钮");
        }
        else
        {
            howToTextSub.text = "Tap the RUN button to run!";
        }
        StartCoroutine(BeginHowToPlay());
    }

    public void EndDescription()
    {
        SetDefaultPosition();
    }

    private void SetDefaultPosition()
    {
        isFieldMoving = false;
        player.GetComponent<Animator>().SetBool("run",false);
        player.GetComponent<Rigidbody2D>().gravityScale = 10;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // The positions are fixed world coordinates. The cached local positions are read back
        // afterwards so that a later scroll starts from this layout instead of the old scrolled
        // values.
        yubiForRenda.transform.position = new Vector3(1002,146,0);
        player.transform.position = new Vector3(510,270.9f,0);
        field.transform.position = new Vector3(1002,77,0);
        field2.transform.position = new Vector3(5940,77,0);
        fieldStartLine.transform.position = new Vector3(3450,77,0);
        fieldPos = field.transform.localPosition;
        fieldPos2 = field2.transform.localPosition;
        fieldStartLinePos = fieldStartLine.transform.localPosition;
    }

    private IEnumerator BeginHowToPlay()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log(yubiForRenda.transform.position);
        _tapRunButton();
    }

    public void JumpButtonMoveStart()
    {
        StopCoroutine(MoveRendaButtonCrt);
        _TapJumpButton();
    }

    private void _tapRunButton()
    {
        yubiForRenda.transform.DOMove(runButtonBottom.transform.position,0.5f).OnComplete(()=>
        {
            // The tween completes even if the tutorial was closed meanwhile; returning here keeps
            // the run phase from starting on an inactive panel.
            if(!transform.parent.gameObject.activeSelf)
            {
                return;
            }
            StartCoroutine(RendaRunButton());
        });
    }

    private IEnumerator RendaRunButton()
    {
        yield return new WaitForSeconds(1);
        // The tapping loop and the running start only after one more second at the RUN button.
        MoveRendaButtonCrt = StartCoroutine(MoveRendaButton());
        player.GetComponent<Animator>().SetBool("run",true);
        isFieldMoving = true;
    }

    private IEnumerator MoveRendaButton()
    {
        var count = 0;
        while (true) { 
            // Even counts tween the finger up and odd counts tween it down, each over 0.2 s with a
            // 0.2 s wait, so one full press takes 0.4 s.
            if(count % 2 == 0)
            {
                yubiForRenda.transform.DOMoveY(runButtonTop.transform.position.y, 0.2f);
            }
            else
            {
                yubiForRenda.transform.DOMoveY(runButtonBottom.transform.position.y, 0.2f);
            }
            count++;
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void _TapJumpButton()
    {
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("JUMPボタンタップでハードルを越えよう");
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("跳跃按钮点击以克服障碍");
        }
        else
        {
            howToTextSub.text = "Tap the JUMP button to clear the hurdles!";
        }
        Debug.Log("tap jump button");
        // Two chained 0.5 s tweens, first to the JUMP button's bottom and then up to its top, are
        // followed by the jump; each step is skipped if the parent became inactive.
        yubiForRenda.transform.DOMove(jumpButtonBottom.transform.position,0.5f).OnComplete(()=>
        {
            if (!transform.parent.gameObject.activeSelf)
            {
                return;
            }
            yubiForRenda.transform.DOMoveY(jumpButtonTop.transform.position.y,0.5f).OnComplete(()=>
            {
                if (!transform.parent.gameObject.activeSelf)
                {
                    return;
                }
                HurdleJump();
            });
        });
    }

    private void HurdleJump()
    {
        // The upward force acts under gravity 17.5 for 0.3 s. HighestPosition then raises gravity
        // to 150 and adds a downward force, so the player drops back quickly.
        player.GetComponent<Rigidbody2D>().gravityScale = 17.5f;
        player.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 40000);
        StartCoroutine(HighestPosition());
    }

    private IEnumerator HighestPosition()
    {
        yield return new WaitForSeconds(.3f);
        player.GetComponent<Rigidbody2D>().gravityScale = 150f;
        player.GetComponent<Rigidbody2D>().AddForce(Vector2.down * 10000);
        StartCoroutine(StopMoving());
    }

    private IEnumerator StopMoving()
    {
        yield return new WaitForSeconds(2);
        player.GetComponent<Animator>().SetBool("run",false);
        isFieldMoving = false;
        // The skip toggle becomes visible only after this final step of the tutorial.
        DescriptionSkipToggle.gameObject.SetActive(true);
    }
}
