/*
 * Runs a scripted javelin tutorial. Each time the object is enabled it sets the hint text, waits
 * one second, shows the player and starts the circular gauge, which FixedUpdate fills and drains
 * in steps of 0.02. When the gauge has been full once and drains to 0.7, yubiForRenda moves onto
 * the run button, the field and start line scroll left, and a loop bobs yubiForRenda between the
 * run button positions. ThrowButtonMoveStart, called from JavelinHowToTrigger, stops that loop,
 * moves yubiForRenda over the throw buttons, launches spear at 45 degrees and shows the skip
 * toggle. EndDescription puts every flag and position back so the next enable starts clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class JavelinHowToPlay : MonoBehaviour
{
    public Toggle DescriptionSkipToggle;//チュートリアルスキップ用のトグルボタン
    public GameObject player, spear;//プレイヤーとやり
    public GameObject yubiForRenda, runButtonTop, runButtonBottom, throwButtonTop, throwButtonBottom;//指を乗せて、連打ボタン、押し込みボタン
    public Text howToTextSub;//チュートリアルの説明文
    private Vector3 yubiForRendaPos;

    public GameObject field, fieldStartLine;//移動する背景と助走開始線
    /// <summary>
    /// Working copies of the local positions; FixedUpdate writes them back every step, so they must
    /// be re-read whenever the objects are moved by other code, or the scroll would jump back to
    /// stale values.
    /// </summary>
    private Vector2 fieldPos, fieldStartLinePos;//背景の位置と助走開始線の位置
    private bool isFieldMoving;//地面が移動しているかどうか

    public Image circleGuage;//円のメーター
    /// <summary>
    /// Gauge direction: false while filling, true while draining.
    /// </summary>
    private bool guageDown;//左から右に黄色が満たされたらtrue
    private bool isGuageMoving;//メーターが動作中かどうか
    /// <summary>
    /// Set when the gauge first reaches full and cleared when it drains past 0.7, so the run phase
    /// is triggered only once per fill.
    /// </summary>
    private bool howToStart;//チュートリアルが1段階進んだかどうか

    Sequence mySequence;
    /// <summary>
    /// Assigned only after RendaRunButton's one-second wait; ThrowButtonMoveStart stops the loop
    /// through this handle.
    /// </summary>
    private Coroutine MoveRendaButtonCrt;//連打ボタンを移動させるコルーチン情報を取得
    private Rigidbody2D rgbdSpear;

    private void Start()
    {
        player.GetComponent<Animator>().SetBool("startBig", true);
        rgbdSpear = spear.GetComponent<Rigidbody2D>();
        mySequence = DOTween.Sequence();
        fieldPos = field.transform.localPosition;
        fieldStartLinePos = fieldStartLine.transform.localPosition;
    }

    private void FixedUpdate()
    {
        if (isGuageMoving)
        {
            changeCircleGuage();
        }

        if (isFieldMoving)
        {
            // Time.deltaTime inside FixedUpdate is the fixed step, so at a 0.02 s step both
            // objects move 8 units left per step.
            fieldPos.x -= Time.deltaTime * 400;//背景と助走開始線の役割を果たすウィンドウを左に移動させて走っている動きを作る
            fieldStartLinePos.x -= Time.deltaTime * 400;
            field.transform.localPosition = fieldPos;
            fieldStartLine.transform.localPosition = fieldStartLinePos;
        }
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, so StartHowToPlay only touches the text and
        // the delayed coroutine.
        StartHowToPlay();//チュートリアル開始
    }

    //チュートリアル開始
    public void StartHowToPlay()
    {
        // Japanese and Simplified Chinese go through the TextLocalizer component; every other
        // language writes the English text straight into the Text.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("最初の一歩目で投げる角度が決まります");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("你可以在第一步中抛出的角度决定");
        }
        else
        {
            howToTextSub.text = "Determine the angle to jump in the first step.";
        }

        StartCoroutine(BeginHowToPlay());//チュートリアル開始のコルーチンを開始
    }

    public void EndDescription()
    {
        // Only resets the scene; the next OnEnable restarts the tutorial from that state.
        SetDefaultPosition();//チュートリアル終了ボタンをタップした時の関数
    }

    //チュートリアルの座標を規定値に戻す関数
    private void SetDefaultPosition()
    {
        isGuageMoving = false;
        guageDown = false;
        isFieldMoving = false;
        howToStart = false;
        circleGuage.fillAmount = 0.0f;
        // With zero gravity and velocity the free spear stays where it is placed below instead of
        // continuing its flight.
        rgbdSpear.gravityScale = 0;
        rgbdSpear.velocity = Vector2.zero;
        yubiForRenda.transform.position = runButtonBottom.transform.position;
        // Positions are set in world space, and the cached local positions are re-read right after
        // so FixedUpdate scrolls from the new place.
        field.transform.position = new Vector3(1507.0f, 194.0f, 0);
        fieldStartLine.transform.position = new Vector3(2755.0f + 2205.0f, 194.0f, 0.0f);
        fieldPos = field.transform.localPosition;
        fieldStartLinePos = fieldStartLine.transform.localPosition;
        player.transform.position = new Vector3(549.0f, 401.0f, 0);
        spear.transform.position = new Vector3(639.0f, 486.0f, 0.0f);
        // The spear carried under the player is shown again and the player is hidden until
        // BeginHowToPlay reveals it after one second.
        player.transform.Find("Spear").gameObject.SetActive(true);
        player.SetActive(false);
    }

    //チュートリアル開始のコルーチン
    private IEnumerator BeginHowToPlay()
    {
        yield return new WaitForSeconds(1.0f);//1秒待つ
        player.gameObject.SetActive(true);//プレイヤーを活性化
        // From here FixedUpdate drives changeCircleGuage every physics step.
        isGuageMoving = true;
    }

    //スローイングボタンを動かす開始を常駐コルーチンに伝える関数
    public void ThrowButtonMoveStart()
    {
        // Ends the endless bobbing loop so it no longer moves yubiForRenda's Y while the throw
        // tweens run.
        StopCoroutine(MoveRendaButtonCrt);
        _TapThrowButton();
    }

    /// <summary>
    /// Fills from 0 by 0.02 per call to 1 in about 50 calls, then reverses; about 15 draining calls
    /// later the fill is at or below 0.7 and the run phase starts, then the fill keeps falling to 0
    /// and turns upward again.
    /// </summary>
    private void changeCircleGuage()
    {
        if (circleGuage.enabled == false)
        {
            circleGuage.enabled = true;
        }

        if (!guageDown && circleGuage.fillAmount < 1.0f)
        {
            circleGuage.fillAmount += 0.02f;
        }
        else if (!guageDown && circleGuage.fillAmount == 1.0f)
        {
            guageDown = true;
            howToStart = true;
        }
        else if (guageDown && circleGuage.fillAmount > 0.0f)
        {
            circleGuage.fillAmount -= 0.02f;

            if (howToStart && circleGuage.fillAmount <= 0.7f)
            {
                howToStart = false;
                _tapRunButton();//円周の左下がhead位置を通過したらダッシュボタンをタップする
            }
        }
        else if (guageDown && circleGuage.fillAmount == 0.0f)
        {
            guageDown = false;
        }
    }

    private void _tapRunButton()
    {
        //ボタンをダッシュ（上）の位置に移動させる
        yubiForRenda.transform.DOMove(runButtonTop.transform.position, 0.2f).OnComplete(() =>
        {
            // The tween finishes 0.2 s later; if the tutorial's parent was hidden meanwhile, the
            // run phase is not started.
            if (!transform.parent.gameObject.activeSelf)
            {
                return;
            }

            // Stops the gauge so the run phase is not triggered again.
            isGuageMoving = false;

            if (Application.systemLanguage == SystemLanguage.Japanese)//現在の言語設定が日本語であれば
            {
                howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("スタートラインまで加速しよう !");
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让我们加速到起跑线！");
            }
            else
            {
                howToTextSub.text = "Accelerate to the start line!";
            }

            StartCoroutine(RendaRunButton());//連打の演出を開始するコルーチンを開始

            player.GetComponent<Animator>().SetBool("startBig", true);
            player.GetComponent<Animator>().SetBool("javelinRun", true);
            // Starts the leftward scroll that stands in for running until the throw phase stops
            // it.
            isFieldMoving = true;
        });
    }

    private IEnumerator RendaRunButton()
    {
        yield return new WaitForSeconds(1.0f);//1秒待つ
        // Waits one second before the tapping loop so the move onto the run button is seen first.
        MoveRendaButtonCrt = StartCoroutine(MoveRendaButton());//連打ボタンの動作を行うコルーチンを開始
    }

    //ダッシュボタンを連打する演出を行うコルーチン
    private IEnumerator MoveRendaButton()
    {
        // Each tween lasts 0.2 s, the same as the wait, so one move ends as the next begins; the
        // loop only ends through StopCoroutine or disabling this object.
        int count = 0;
        while (true)
        {
            //countが偶数なら上に上げて、奇数なら下に下げるを繰り返し、0.2秒に1回行う
            if (count % 2 == 0)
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

    //スローイングボタンを押すフェーズを行う関数
    private void _TapThrowButton()
    {
        Debug.Log("tap jump button");
        if (Application.systemLanguage == SystemLanguage.Japanese)//現在の言語設定が日本語であれば
        {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ジャンプ開始位置の手前でTHROWボタンをタップしよう !");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("在跳跃开始位置之前点击THROW按钮！");
        }
        else
        {
            howToTextSub.text = "Throw in front of the start line!";
        }

        // Two chained tweens: 0.2 s onto throwButtonBottom, then 0.5 s up to throwButtonTop's
        // height; each callback re-checks that the tutorial's parent is still active before going
        // on.
        yubiForRenda.transform.DOMove(throwButtonBottom.transform.position, 0.2f).OnComplete(() =>
        {
            if (!transform.parent.gameObject.activeSelf)
            {
                return;
            }

            yubiForRenda.transform.DOMoveY(throwButtonTop.transform.position.y, 0.5f).OnComplete(() =>
            {
                if (!transform.parent.gameObject.activeSelf)
                {
                    return;
                }
                // Scrolling and the run animation stop at the moment of the throw.
                isFieldMoving = false;
                player.GetComponent<Animator>().SetBool("javelinRun", false);
                _throwSpear();
            });
        });
    }

    //やりを投げる関数
    private void _throwSpear()
    {
        // Hides the spear held by the player; the separate spear object is the one that flies.
        player.transform.Find("Spear").gameObject.SetActive(false);
        rgbdSpear.gravityScale = 150;

        Vector2 force;
        // At 45 degrees both components are equal, about 1767.8 each.
        force.x = Mathf.Cos(Mathf.PI / 4.0f) * 2500;//x成分は投げる力✕cos(投げる角度)
        force.y = Mathf.Sin(Mathf.PI / 4.0f) * 2500;//y成分は投げる力✕sin(投げる角度)
        rgbdSpear.velocity = force;//やりの速度を設定する

        // The skip toggle appears only once the demonstration throw has been made.
        DescriptionSkipToggle.gameObject.SetActive(true);//チュートリアル終了ボタンを表示
    }
}
