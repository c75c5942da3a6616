/*
 * Plays a scripted curling tutorial. On enable it sets a localized hint, then builds two paused
 * DOTween sequences that walk yubiForRenda and the stone through marker objects; yubiForRenda
 * starts 2 s and the stone 2.5 s after setup. When the stone sequence ends, the stone jumps to its
 * start marker and Update scrolls the four field pieces left until the stone reaches the stop
 * trigger. The stone is then tweened past the hit trigger, which sends it and an enemy stone to
 * targets and reveals the skip toggle. Sweeping strokes meanwhile drift the stone up, then down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CurlingHowToPlay : MonoBehaviour {

    public Toggle DescriptionSkipToggle;

    public GameObject curling;
    public GameObject curlingTap;
    public GameObject curlingUp;
    public GameObject curlingMiddle;
    public GameObject curlingDown;
    public GameObject curlingUpYubi;
    public GameObject curlingMiddleYubi;
    public GameObject curlingDownYubi;
    public GameObject curlingStartPos;
    public GameObject brush;
    public GameObject curlingField1;
    public GameObject curlingField2;
    public GameObject curlingField3;
    public GameObject curlingField4;
    /// <summary>
    /// Local positions of the four field pieces, kept here so Update can subtract from them every
    /// frame; they are recaptured in BeginHowToPlay and SetDefaultPosition.
    /// </summary>
    private Vector2 curlingFieldPos1;
    private Vector2 curlingFieldPos2;
    private Vector2 curlingFieldPos3;
    private Vector2 curlingFieldPos4;
    private bool isFieldMoving;

    public GameObject fieldPos1;
    public GameObject fieldPos2;
    public GameObject fieldPos3;
    public GameObject fieldPos4;
    public GameObject fieldPosC1;
    public GameObject fieldPosC2;
    public GameObject fieldPosC3;
    public GameObject fieldPosC4;

    public GameObject startLine;
    public GameObject throwArrow;

    public GameObject yubiForRenda;

    public GameObject curling1;
    public GameObject curling2;
    public GameObject curling3;
    public GameObject curlingEnemy1;
    public GameObject curlingEnemy2;
    public GameObject curlingEnemy3;
    public Text howToTextSub;

    private Vector3 yubiForRendaPos;

    private int movePattern; // 0:stop 1:up 2:down
    private Vector2 curlingPos;
    private int brushCount;

    /// <summary>
    /// Created in BeginHowToPlay and paused at once; MoveYubi and MoveCurling start them, and
    /// SetDefaultPosition pauses them again.
    /// </summary>
    private Sequence yubiSequence;
    private Sequence curlingSequence;

    public GameObject curlingStopTrigger;
    public GameObject curlingHitTrigger;
    public GameObject curlingMoveTarget;
    public GameObject curlingEnemyMoveTarget;
    private bool curlingHit;
    private float moveDistance;

    private void Update()
    {
        // Motion here uses Time.unscaledDeltaTime, so it continues even when Time.timeScale is 0.
        // The stop check compares against the trigger's current x, so it can become true whether
        // the stone or the trigger moves.
        if (isFieldMoving)
        {
            if (curling.transform.position.x >= curlingStopTrigger.transform.position.x)
            {
                isFieldMoving = false;
                _moveToHitTrigger();
            }
            else
            {
                // The pieces scroll left at 400 units per second, so a 0.5 s frame gap shifts each
                // one by 200.
                curlingFieldPos1.x -= Time.unscaledDeltaTime * 400.0f;
                curlingFieldPos2.x -= Time.unscaledDeltaTime * 400.0f;
                curlingFieldPos3.x -= Time.unscaledDeltaTime * 400.0f;
                curlingFieldPos4.x -= Time.unscaledDeltaTime * 400.0f;

                curlingField1.transform.localPosition = curlingFieldPos1;
                curlingField2.transform.localPosition = curlingFieldPos2;
                curlingField3.transform.localPosition = curlingFieldPos3;
                curlingField4.transform.localPosition = curlingFieldPos4;
            }
        }
        else if(!curlingHit)
        {
            // The hit check only runs while the field is not scrolling, and curlingHit makes it
            // fire once per run; _moveToHitTrigger aims 10 units past this trigger so the crossing
            // happens.
            if(curling.transform.position.x >= curlingHitTrigger.transform.position.x)
            {
                _hitCurling();
                curlingHit = true;
                brush.gameObject.SetActive(false);
            }
        }

        // While a sweeping phase is active the stone drifts 20 units per second in y, and its
        // whole position is rewritten from curlingPos, which _curlingStart seeded.
        if (movePattern == 1) {
            curlingPos.y += Time.unscaledDeltaTime * 20.0f;
            curling.transform.position = curlingPos;
        }
        else if(movePattern == 2) {
            curlingPos.y -= Time.unscaledDeltaTime * 20.0f;
            curling.transform.position = curlingPos;
        }
    }

    private void OnEnable()
    {
        StartHowToPlay();
    }

    /// <summary>
    /// Clears the hit and stroke state, shows the first hint for a Japanese, Chinese or any other
    /// system language, and asks Invoker to call BeginHowToPlay with a 1.0 delay.
    /// </summary>
    public void StartHowToPlay() {
        curlingHit = false;
        brushCount = 0;
        if(Application.systemLanguage == SystemLanguage.Japanese) {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ストーンをタップしたまま移動させましょう");
        }
        else if(Application.systemLanguage == SystemLanguage.Chinese) {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让我们一边敲石头一边移动它");
        }
        else {
            howToTextSub.text = "Let's move it while tapping the stone.";
        }
        Invoker.InvokeDelayed(BeginHowToPlay, 1.0f);
    }

    public void EndDescription() {
        SetDefaultPosition();
    }

    /// <summary>
    /// Stops a run: pauses both sequences, stops coroutines (including a pending skip-toggle
    /// reveal), halts scrolling and drift, restores the start line and arrow, and puts every object
    /// back at fixed world positions.
    /// </summary>
    private void SetDefaultPosition() {
        yubiSequence.Pause();
        curlingSequence.Pause();
        StopAllCoroutines();

        isFieldMoving = false;
        movePattern = 0;

        startLine.gameObject.SetActive(true);
        throwArrow.gameObject.SetActive(true);
        brush.gameObject.SetActive(false);

        curling.transform.position = new Vector3(75.0f, 540.0f, 0.0f);
        curling1.transform.position = new Vector3(5789.0f, 389.0f, 0.0f);
        curling2.transform.position = new Vector3(6121.6f, 638.3f, 0.0f);
        curling3.transform.position = new Vector3(5939.0f, 787.0f, 0.0f);
        curlingEnemy1.transform.position = new Vector3(5996.4f, 538.7f, 0.0f);
        curlingEnemy2.transform.position = new Vector3(6068.0f, 389.0f, 0.0f);
        curlingEnemy3.transform.position = new Vector3(6317.0f, 426.0f, 0.0f);
        yubiForRenda.transform.position = new Vector3(536.0f, 243.0f, 0.0f);
        curlingField1.transform.position = new Vector3(960.0f, 540.0f, 0.0f);
        curlingField2.transform.position = new Vector3(2960.0f, 540.0f, 0.0f);
        curlingField3.transform.position = new Vector3(4960.0f, 540.0f, 0.0f);
        curlingField4.transform.position = new Vector3(5960.0f, 540.0f, 0.0f);
        // Recapturing after the world reset makes the next scroll start from the default layout
        // instead of where the last run stopped.
        curlingFieldPos1 = curlingField1.transform.localPosition;
        curlingFieldPos2 = curlingField2.transform.localPosition;
        curlingFieldPos3 = curlingField3.transform.localPosition;
        curlingFieldPos4 = curlingField4.transform.localPosition;
    }

    private void BeginHowToPlay() {

        // Snapshot the field positions before any scrolling so Update decrements from the current
        // layout.
        curlingFieldPos1 = curlingField1.transform.localPosition;
        curlingFieldPos2 = curlingField2.transform.localPosition;
        curlingFieldPos3 = curlingField3.transform.localPosition;
        curlingFieldPos4 = curlingField4.transform.localPosition;

        yubiSequence = DOTween.Sequence();
        // yubiForRenda path: to the tap marker, then through fieldPos1 to fieldPos4, 2 s per leg,
        // 10 s in all.
        yubiSequence.Append(yubiForRenda.transform.DOMove(curlingTap.transform.position, 2.0f))
            .Append(yubiForRenda.transform.DOMove(fieldPos1.transform.position, 2.0f))
            .Append(yubiForRenda.transform.DOMove(fieldPos2.transform.position, 2.0f))
            .Append(yubiForRenda.transform.DOMove(fieldPos3.transform.position, 2.0f))
            .Append(yubiForRenda.transform.DOMove(fieldPos4.transform.position, 2.0f));
        yubiSequence.Pause();

        curlingSequence = DOTween.Sequence();
        // The first leg moves the stone to its own current position, which holds it still for 2 s
        // before it follows fieldPosC1 to fieldPosC4; OnComplete then launches the throw.
        curlingSequence.Append(curling.transform.DOMove(curling.transform.position, 2.0f))
            .Append(curling.transform.DOMove(fieldPosC1.transform.position, 2.0f))
            .Append(curling.transform.DOMove(fieldPosC2.transform.position, 2.0f))
            .Append(curling.transform.DOMove(fieldPosC3.transform.position, 2.0f))
            .Append(curling.transform.DOMove(fieldPosC4.transform.position, 2.0f))
            .OnComplete(() => {
                _curlingStart();
            });
        curlingSequence.Pause();

        // Both sequences were paused above, so nothing moves until these delayed calls start them;
        // the stone trails yubiForRenda by 0.5.
        Invoker.InvokeDelayed(MoveYubi, 2.0f);
        Invoker.InvokeDelayed(MoveCurling, 2.5f);
    }

    public void CurlingThrow() {
    }

    private void MoveYubi() {
        yubiSequence.Play();
    }

    private void MoveCurling() {
        if(Application.systemLanguage == SystemLanguage.Japanese) {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("投げる方向を決めてスタートラインの先にスワイプしましょう");
        }
        else if(Application.systemLanguage == SystemLanguage.Chinese) {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("我们来决定投掷方向，并在开始线前刷卡");
        }
        else {
            howToTextSub.text = "Let's decide the direction to throw and swipe ahead of the start line.";
        }
        curlingSequence.Play();
    }

    /// <summary>
    /// Hides the start line and arrow, snaps the stone to curlingStartPos, seeds curlingPos from it
    /// for the drift in Update, starts field scrolling and schedules sweeping 2.0 later.
    /// </summary>
    private void _curlingStart() {
        startLine.gameObject.SetActive(false);
        throwArrow.gameObject.SetActive(false);
        curling.transform.position = curlingStartPos.transform.position;
        curlingPos = curling.transform.position;
        isFieldMoving = true;
        Invoker.InvokeDelayed(StartSweeping, 2.0f);
    }

    /// <summary>
    /// Shows the brush at the upper sweep marker and starts the upward drift before the first
    /// stroke.
    /// </summary>
    private void StartSweeping() {
        brush.gameObject.SetActive(true);
        brush.transform.position = curlingUp.transform.position;
        movePattern = 1;
        Invoker.InvokeDelayed(CurlingMoveUp, 0.1f);
    }

    /// <summary>
    /// Each call animates one stroke: yubiForRenda and the brush go to the up markers in 0.2 s,
    /// then back to the middle, and brushCount rises only when that first brush tween completes.
    /// The count is read right away, so it reflects earlier strokes; with calls 0.4 apart, the call
    /// made about 4.0 after the first sees 10 and switches to the downward phase.
    /// </summary>
    private void CurlingMoveUp() {

        yubiForRenda.transform.DOMove(curlingUpYubi.transform.position, 0.2f);
        brush.transform.DOMove(curlingUp.transform.position, 0.2f).OnComplete(
            () => { 
                yubiForRenda.transform.DOMove(curlingMiddleYubi.transform.position, 0.2f);
                brush.transform.DOMove(curlingMiddle.transform.position, 0.2f);
                brushCount += 1;
            }
        );
        if(brushCount >= 10) {
            movePattern = 2;
            brushCount = 0;
            if(Application.systemLanguage == SystemLanguage.Japanese) {
                howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ストーンの下方向にスワイプすることでストーンが下に移動します");
            }
            else if(Application.systemLanguage == SystemLanguage.Chinese) {
                howToTextSub.GetComponent<TextLocalizer>().SetChineseString("向下滑动石头将石头向下移动");
            }
            else {
                howToTextSub.text = "Swipe down the stone to move the stone down.";
            }
            Invoker.InvokeDelayed(CurlingMoveDown, 0.1f);
        }
        else {
            Invoker.InvokeDelayed(CurlingMoveUp, 0.4f);
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("ストーンの上方向にスワイプすることでストーンが上に移動します");
            }
            else if (Application.systemLanguage == SystemLanguage.Chinese)
            {
                howToTextSub.GetComponent<TextLocalizer>().SetChineseString("向上滑动石头以将石头向上移动");
            }
            else {
                howToTextSub.text = "Swipe up the stone to move the stone up.";
            }
        }
    }

    /// <summary>
    /// Mirror of CurlingMoveUp toward the down markers; after 10 completed strokes it stops the
    /// drift and does not schedule itself again.
    /// </summary>
    private void CurlingMoveDown()
    {

        yubiForRenda.transform.DOMove(curlingDownYubi.transform.position, 0.2f);
        brush.transform.DOMove(curlingDown.transform.position, 0.2f).OnComplete(
            () => {
                yubiForRenda.transform.DOMove(curlingMiddleYubi.transform.position, 0.2f);
                brush.transform.DOMove(curlingMiddle.transform.position, 0.2f);
                brushCount += 1;
            }
        );
        if (brushCount >= 10)
        {
            movePattern = 0;
            brushCount = 0;
        }
        else
        {
            Invoker.InvokeDelayed(CurlingMoveDown, 0.4f);
        }
    }

    /// <summary>
    /// Tweening 10 units past the trigger in x over 2.5 makes the stone cross it, which fires the
    /// hit branch in Update.
    /// </summary>
    private void _moveToHitTrigger() {
        curling.transform.DOMoveX(curlingHitTrigger.transform.position.x + 10.0f, 2.5f);
    }

    /// <summary>
    /// Shows the final hint, tweens the stone to curlingMoveTarget over 3.5 and, 0.2 later, starts
    /// the enemy stone.
    /// </summary>
    private void _hitCurling() {
        if(Application.systemLanguage == SystemLanguage.Japanese) {
            howToTextSub.GetComponent<TextLocalizer>().SetJapaneseString("自分のストーンをより中心に置けるよう調整しましょう");
        }
        else if(Application.systemLanguage == SystemLanguage.Chinese) {
            howToTextSub.GetComponent<TextLocalizer>().SetChineseString("让我们调整你的石头，让它更集中");
        }
        else {
            howToTextSub.text = "Let's adjust your stone to be more centered.";
        }
        Debug.Log("1111");
        curling.transform.DOMove(curlingMoveTarget.transform.position, 3.5f);
        Invoker.InvokeDelayed(HitCurlingEnemyMove, 0.2f);
    }
    private void HitCurlingEnemyMove() {
        Debug.Log("2222");
        curlingEnemy1.transform.DOMove(curlingEnemyMoveTarget.transform.position, 3.5f);
        StartCoroutine(EnableSkipToggle());
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, unlike the motion in Update, so the toggle only appears
    /// once 1.0 of game time has passed.
    /// </summary>
    IEnumerator EnableSkipToggle()
    {
        yield return new WaitForSeconds(1.0f);
        DescriptionSkipToggle.gameObject.SetActive(true);
    }
}
