/*
 * Runs a scripted tutorial for the trampoline game. A finger image is tweened with DOTween to act
 * out swipes and taps while the real player object bounces. Each time TrampolineHowToPlayTrigger
 * reports a collider tagged Spear, Rejump advances jumpCount. Odd counts change the caption; even
 * counts choose rotation settings and play a swipe-and-stop sequence. That sequence is a chain of
 * tween callbacks and coroutines: move to the start point, call PlayerRotateStart, swipe, wait
 * stopTime, tap and call PlayerRotateEnd, then return to standby. EndDescription resets the
 * counters and freezes the player's physics, and re-enabling the component turns physics back on
 * after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrampolineHowToPlay : MonoBehaviour {

    public Toggle DescriptionSkipToggle;

    public TrampolineGameController gameController;
    public TrampolinePlayer player;

    public GameObject trampolineObj;
    public GameObject playerObj;
    public GameObject playerMainObj;

    public GameObject yubiForRenda;
    public GameObject yubiOnTap;
    /// <summary>
    /// Cached in Start. Its colour switches between fully opaque (finger pressed, scale 1) and
    /// alpha about 0.53 (finger hovering, scale 2) to show press and release.
    /// </summary>
    private Image yubiImage;

    public GameObject tapStandByPos;
    public GameObject jumpStartPos;
    public GameObject jumpRightPos;
    public GameObject jumpLeftPos;
    public GameObject stopJumpRightPos;
    public GameObject stopJumpLeftPos;

    public Text howToTextSub;

    Rigidbody2D rgbd;

    bool isAct;

    float actPower;
    /// <summary>
    /// Duration in seconds of the swipe tween. It is reset to 0.6 in Start and SetDefaultPosition,
    /// and _setRotateValues overrides it per step.
    /// </summary>
    float swipeTime;
    /// <summary>
    /// Number of trigger hits since the last reset. Its parity picks caption versus swipe demo, and
    /// its exact value picks the settings.
    /// </summary>
    int jumpCount;
    /// <summary>
    /// rotatePower and directon are passed unchanged to PlayerRotateStart. stopTime is how long the
    /// finger waits after the swipe before demonstrating the stopping tap.
    /// </summary>
    float rotatePower;
    float directon;
    float stopTime;

    void Start() {
        yubiForRenda.transform.position = tapStandByPos.transform.position;
        yubiImage = yubiForRenda.gameObject.GetComponent<Image>();
        howToTextSub.text = string.Empty;
        jumpCount = 0;
        swipeTime = 0.6f;
    }

    /// <summary>
    /// Called every time the object becomes active, so showing the tutorial again restarts the
    /// caption and the delayed physics re-enable.
    /// </summary>
    void OnEnable() {
        StartHowToPlay();
    }

    public void StartHowToPlay() {
        howToTextSub.text = "Determine the angle to jump in the first step.";
        StartCoroutine(BeginHowToPlay());
    }

    public void EndDescription() {
        SetDefaultPosition();
    }

    /// <summary>
    /// StopPlayer runs first to clear animator flags and rotation state. Then simulation is
    /// switched off on the body and its top, right, left and bottom child bodies, and velocities
    /// are zeroed, so the player stays at the fixed position until BeginHowToPlay turns physics
    /// back on.
    /// </summary>
    void SetDefaultPosition() {

        jumpCount = 0;
        swipeTime = 0.6f;

        player.StopPlayer();
        rgbd = player.GetComponent<Rigidbody2D>();
        rgbd.simulated = false;
        player.transform.Find("top").GetComponent<Rigidbody2D>().simulated = false;
        player.transform.Find("right").GetComponent<Rigidbody2D>().simulated = false;
        player.transform.Find("left").GetComponent<Rigidbody2D>().simulated = false;
        player.transform.Find("bottom").GetComponent<Rigidbody2D>().simulated = false;

        rgbd.velocity = Vector2.zero;
        rgbd.angularVelocity = 0.0f;

        player.transform.position = new Vector3(50.0f, 2.19f, 0.0f);
        player.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0);

        yubiForRenda.transform.position = tapStandByPos.transform.position;

    }
    /// <summary>
    /// Waits one second, then does the reverse of SetDefaultPosition: it re-enables simulation on
    /// the body and all four child bodies so the player starts falling and bouncing.
    /// </summary>
    IEnumerator BeginHowToPlay() {

        yield return new WaitForSeconds(1.0f);

        yubiForRenda.transform.position = tapStandByPos.transform.position;

        rgbd = player.GetComponent<Rigidbody2D>();
        rgbd.simulated = true;
        player.transform.Find("top").GetComponent<Rigidbody2D>().simulated = true;
        player.transform.Find("right").GetComponent<Rigidbody2D>().simulated = true;
        player.transform.Find("left").GetComponent<Rigidbody2D>().simulated = true;
        player.transform.Find("bottom").GetComponent<Rigidbody2D>().simulated = true;

    }

    /// <summary>
    /// Trace: hits 1, 3, 5 and 7 change the caption. Hit 9 also shows the skip toggle, and since
    /// _setDescriptionText has no case for 9, the caption is left as is. Hits 2 and 4 swipe right,
    /// and hits 6 and 8 swipe left. Even hits from 10 on also swipe left and reuse step 8's values,
    /// because _setRotateValues has no case for them.
    /// </summary>
    public void Rejump() {
        jumpCount++;
        if(jumpCount % 2 == 0) {
            _setRotateValues();
            if(jumpCount == 2 || jumpCount == 4) {
                _moveYubiRight();
            }
            else {
                _moveYubiLeft();
            }
        }
        else {
            if(jumpCount == 9) DescriptionSkipToggle.gameObject.SetActive(true);
            _setDescriptionText();
        }
    }

    /// <summary>
    /// For example, step 2 gives a slow 1.2 s swipe with power 5 at direction 45, which lands in
    /// PlayerRotateStart's 45 to 135 band. Steps 6 and 8 use 140, which lands in the above-135
    /// band. Step 8 differs from 6 only by a longer 2.3 s wait before the stop tap.
    /// </summary>
    void _setRotateValues() {
        switch (jumpCount) {
            case 2: swipeTime = 1.2f; rotatePower = 5.0f; directon = 45.0f; stopTime = 0.6f; break;
            case 4: swipeTime = 0.6f; rotatePower = 8.0f; directon = 45.0f; stopTime = 0.9f; break;
            case 6: swipeTime = 0.6f; rotatePower = 7.0f; directon = 140.0f; stopTime = 0.6f; break;
            case 8: swipeTime = 0.6f; rotatePower = 7.0f; directon = 140.0f; stopTime = 2.3f; break;
        }
        
    }

    /// <summary>
    /// Japanese and simplified Chinese go through the caption's TextLocalizer component, and every
    /// other system language gets the English text set directly. Counts without a case leave the
    /// caption unchanged.
    /// </summary>
    void _setDescriptionText() {

        switch (jumpCount) {
            case 1:
                if(Application.systemLanguage == SystemLanguage.Japanese) {
                    howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("プレイヤーをスワイプすると回転します");
                }
                else if(Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                    howToTextSub.GetComponent<TextLocalizer>().SetChineseString("滑动玩家将旋转");
                }
                else {
                    howToTextSub.text = "Swipe and rotate.";
                }
                break;
            case 3:
                if (Application.systemLanguage == SystemLanguage.Japanese) {
                    howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("スワイプの速度が早いとより多く回転します");
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                    howToTextSub.GetComponent<TextLocalizer>().SetChineseString("刷卡速度更快时旋转更多");
                }
                else {
                    howToTextSub.text = "Increasing the speed of the swipe will increase the speed of rotation.";
                }
                break;
            case 5:
                if (Application.systemLanguage == SystemLanguage.Japanese) {
                    howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("スワイプの角度を変えると違う演技をして得点アップ !");
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                    howToTextSub.GetComponent<TextLocalizer>().SetChineseString("如果你改变滑动的角度，你将执行不同的表现并得分！");
                }
                else {
                    howToTextSub.text = "Change the swipe angle and change the action and score up.";
                }
                break;
            case 7:
                if (Application.systemLanguage == SystemLanguage.Japanese) {
                    howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("着地に失敗するとポイントがもらえません");
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                    howToTextSub.GetComponent<TextLocalizer>().SetChineseString("如果我未能着陆，我无法获得积分");
                }
                else {
                    howToTextSub.text = "I can not get points if it fails to land.";
                }
                break;
        }
    }

    IEnumerator RemoveText() {

        yield return new WaitForSeconds(2.0f);
        howToTextSub.text = string.Empty;
    }

    /// <summary>
    /// First a 0.2 s move to the start point, then the press visuals. The player starts spinning at
    /// the moment of the press, and step 2 also explains tapping. The swipe tween takes swipeTime,
    /// then the release visuals play and the stop sequence is scheduled.
    /// </summary>
    void _moveYubiRight() {
        yubiForRenda.transform.DOMove(jumpStartPos.transform.position, 0.2f, false)
                  .OnComplete(() => {
            yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            yubiForRenda.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            yubiOnTap.gameObject.SetActive(true);

            player.PlayerRotateStart(rotatePower, directon);
            if(jumpCount == 2) {
                if (Application.systemLanguage == SystemLanguage.Japanese) {
                    howToTextSub.GetComponent<TextLocalizer>().SetJapaneseText("画面をタップすると回転が止まります");
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
                    howToTextSub.GetComponent<TextLocalizer>().SetChineseString("点击屏幕停止旋转");
                }
                else {
                    howToTextSub.text = "Tap the screen during rotation to stop spinning.";
                }
            }
            // Because the duration comes from swipeTime, step 2's swipe (1.2 s) visibly takes
            // twice as long as the 0.6 s swipes of later steps.
            yubiForRenda.transform.DOMove(jumpRightPos.transform.position, swipeTime, false)
                  .OnComplete(() => {
                yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5294118f);
                yubiForRenda.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                yubiOnTap.gameObject.SetActive(false);
                StartCoroutine(StopRotateRight());
             }
            );
        }
        );

    }

    /// <summary>
    /// Same press, swipe and release chain as _moveYubiRight, but toward jumpLeftPos, ending in
    /// StopRotateLeft, and with no caption change.
    /// </summary>
    void _moveYubiLeft() {
        yubiForRenda.transform.DOMove(jumpStartPos.transform.position, 0.2f, false)
                  .OnComplete(() => {
                      yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                      yubiForRenda.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                      yubiOnTap.gameObject.SetActive(true);

                      player.PlayerRotateStart(rotatePower, directon);
                      yubiForRenda.transform.DOMove(jumpLeftPos.transform.position, swipeTime, false)
                      .OnComplete(() => {
                          yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5294118f);
                          yubiForRenda.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
                          yubiOnTap.gameObject.SetActive(false);
                          StartCoroutine(StopRotateLeft());
                      }
                      );
                  }
        );
    }

    /// <summary>
    /// Waits stopTime, moves the finger to the tap point in 0.5 s, and shows a press.
    /// PlayerRotateEnd clears the player's forced spin at that moment, then the finger returns to
    /// standby.
    /// </summary>
    IEnumerator StopRotateRight() {

        yield return new WaitForSeconds(stopTime);
        yubiForRenda.transform.DOMove(stopJumpRightPos.transform.position, 0.5f, false)
                  .OnComplete(() => {
                      yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                      yubiForRenda.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                      yubiOnTap.gameObject.SetActive(true);
                      player.PlayerRotateEnd();
                      StartCoroutine(MoveDefaultPos());
                  }
        );
    }

    IEnumerator StopRotateLeft() {

        yield return new WaitForSeconds(stopTime);
        yubiForRenda.transform.DOMove(stopJumpLeftPos.transform.position, 0.5f, false)
                  .OnComplete(() => {
                      yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                      yubiForRenda.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                      yubiOnTap.gameObject.SetActive(true);
                      player.PlayerRotateEnd();
                      StartCoroutine(MoveDefaultPos());
                  }
        );
    }

    /// <summary>
    /// After one second, reverts the finger to the hovering look and tweens it back to the standby
    /// point in 0.5 s, ready for the next even Rejump.
    /// </summary>
    IEnumerator MoveDefaultPos() {

        yield return new WaitForSeconds(1.0f);
        yubiImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5294118f);
        yubiForRenda.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        yubiOnTap.gameObject.SetActive(false);
        yubiForRenda.transform.DOMove(tapStandByPos.transform.position, 0.5f, false);

    }

}
