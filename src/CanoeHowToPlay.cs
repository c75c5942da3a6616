/*
 * Runs a timed, scripted tutorial inside the UI canvas. Enabling the object calls StartHowToPlay,
 * which schedules BeginHowToPlay. From there, Invoker delays and DOTween completions chain the
 * tilt demo through movingType 1 to 4, and Update animates each step while isSpMoving is set.
 * GateChallenge then drives the canoe to the gate, whose trigger calls ClearGate, which leads to
 * EnemyAttack and finally shows the skip toggle. Shoot reschedules itself every shotDelay seconds
 * and fires only while isBulletPush holds. EndDescription resets all shared state so the next
 * OnEnable starts clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CanoeHowToPlay : MonoBehaviour
{
    public Toggle DescriptionSkipToggle;

    public GameObject player;
    public GameObject playerBase;
    public GameObject playerPaddle;
    public GameObject yubiObj;
    public GameObject smartPhone;

    public GameObject gyroRight;
    public GameObject gyroLeft;
    public GameObject gyroTop;
    public GameObject gyroBottom;
    public GameObject gyroArrow;

    public GameObject yubiPosStart;
    public GameObject yubiPosFirst;
    public GameObject yubiPosSecond;
    /// <summary>
    /// Rates per second, applied with unscaled delta time so they ignore Time.timeScale: exImage
    /// corner resizing, phone tilt in degrees, and canoe movement in units.
    /// </summary>
    private float imageSizeSpeed = 40f;
    private float rotateSpeed = 20f;
    private float playerSpeed = 80f;

    private bool isSpMoving;
    /// <summary>
    /// Current demo step: 1 right, 2 left, 3 forward (up), 4 backward (down); 0 after a reset.
    /// </summary>
    private int movingType;

    /// <summary>
    /// Accumulated phone tilt in degrees, written to smartPhone every moving frame; each 1.5 s step
    /// changes it by about 30 (20 × 1.5).
    /// </summary>
    private float rotateX;
    private float rotateY;

    /// <summary>
    /// Shared position for player, playerBase and playerPaddle while the demo moves them, so the
    /// three parts stay stacked.
    /// </summary>
    private Vector2 playerPos;
    public GameObject enemyObj;

    public Text howToSubText;

    public uGUIExImage exImage;

    private int yubiMoveCount;

    /// <summary>
    /// Background scroll rate in UV units per second; at 0.1 the texture wraps once every 10
    /// seconds.
    /// </summary>
    public float speed = 0.1f;

    /// <summary>
    /// mySequence drives the arrow growth; all three are killed on reset so no tween keeps moving
    /// pieces afterwards.
    /// </summary>
    private Sequence mySequence;
    private Sequence mySequenceYubi;
    private Sequence mySequencePlayer;

    public GameObject backGround;
    private Rect backImgRect;

    //shotPositionのTransform
    private Transform[] shotPositions1;
    //shotの間隔
    private float shotDelay = 0.1f;
    //弾を撃ったか判断するフラグ
    private bool isBulletPush = false;

    public GameObject bullet;

    /// <summary>
    /// While true, Update slides the gate downward from gatePos; set when step 3 ends.
    /// </summary>
    private bool isGateMove = false;

    private Vector2 gatePos;
    private Vector2 gateStartPos;

    public GameObject gateObj;
    public GameObject gateGoal;

    // Use this for initialization
    void Start()
    {
        // sizeDelta = screenSize(ゲーム画面は1080x1920なので)
        player.transform.position = new Vector3(540, 352, 0);
        // Cached so Update's per-frame increments start from the center point.
        playerPos = player.transform.position;

        //shotPositionを配列で取得
        shotPositions1 = new Transform[2];
        // Transform.Find searches only below player, so both names must exist there or the
        // .transform access throws.
        shotPositions1[0] = player.transform.Find("shotPosition1").transform;
        shotPositions1[1] = player.transform.Find("shotPosition2").transform;

        // Dividing the screen size by the parent's scale makes the background cover the screen
        // after the parent scales it; e.g. a 1080-pixel width under scale 0.5 needs a sizeDelta of
        // 2160.
        var scaleX = transform.parent.GetComponent<RectTransform>().localScale.x;
        var scaleY = transform.parent.GetComponent<RectTransform>().localScale.y;

        backGround.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width/scaleX, Screen.height/scaleY);
        backImgRect = backGround.GetComponent<RawImage>().uvRect;
    }

    // Update is called once per frame
    void Update()
    {
        if(isGateMove)
        {
            // 200 units per second, using scaled deltaTime, unlike the tilt demo below.
            gatePos.y -= Time.deltaTime * 200;
            gateObj.transform.position = gatePos;
        }

        // Mathf.Repeat keeps the offset in [0, 1); e.g. at Time.time 12 with speed 0.1 the offset
        // is 0.2.
        float offset = Mathf.Repeat(Time.time * speed, 1f);
        backGround.GetComponent<RawImage>().uvRect = new Rect(0, offset, 1, 1);

        if (isSpMoving)
        {
            // Each step adjusts two exImage corners in opposite directions, tilts the phone and
            // moves the canoe the matching way. Over a 1.5 s step the canoe travels about 120
            // units (80 × 1.5), so steps 1 and 2 cancel out, as do 3 and 4.
            if (movingType == 1)
            {
                exImage.SetLeftUpSize(0f, Time.unscaledDeltaTime * imageSizeSpeed);
                exImage.SetLeftBottomSize(0f, -Time.unscaledDeltaTime * imageSizeSpeed);
                rotateY += Time.unscaledDeltaTime * rotateSpeed;
                playerPos.x += Time.unscaledDeltaTime * playerSpeed;
            }
            else if (movingType == 2)
            {
                exImage.SetRightUpSize(0f, Time.unscaledDeltaTime * imageSizeSpeed);
                exImage.SetRightBottomSize(0, -Time.unscaledDeltaTime * imageSizeSpeed);
                rotateY -= Time.unscaledDeltaTime * rotateSpeed;
                playerPos.x -= Time.unscaledDeltaTime * playerSpeed;
            }
            else if (movingType == 3)
            {
                exImage.SetRightBottomSize(Time.unscaledDeltaTime * imageSizeSpeed, 0f);
                exImage.SetLeftBottomSize(-Time.unscaledDeltaTime * imageSizeSpeed, 0f);
                rotateX += Time.unscaledDeltaTime * rotateSpeed;
                playerPos.y += Time.unscaledDeltaTime * playerSpeed;
            }
            else if (movingType == 4)
            {
                exImage.SetRightUpSize(Time.unscaledDeltaTime * imageSizeSpeed, 0f);
                exImage.SetLeftUpSize(-Time.unscaledDeltaTime * imageSizeSpeed, 0f);
                rotateX -= Time.unscaledDeltaTime * rotateSpeed;
                playerPos.y -= Time.unscaledDeltaTime * playerSpeed;
            }
            // All three canoe parts take the same position so they move as one.
            player.transform.position = playerPos;
            playerBase.transform.position = playerPos;
            playerPaddle.transform.position = playerPos;
            smartPhone.transform.rotation = Quaternion.Euler(rotateX, rotateY, 0);
        }
    }

    void OnEnable()
    {
        // Runs on every enable; EndDescription's reset is what lets a second run start from the
        // first step.
        StartHowToPlay();
    }

    // 説明タスク開始
    public void StartHowToPlay()
    {
        // Japanese and Chinese go through TextLocalizer; every other language gets English written
        // straight to the Text.
        switch(Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("スマートフォンを右に傾けると右に移動します"); break;
            case SystemLanguage.Chinese:
                howToSubText.GetComponent<TextLocalizer>().SetChineseString("如果您将智能手机向右移动，它会向右移动"); break;
            default:
                howToSubText.text = "Tilt the smartphone to the right and proceed to the right."; break;
        }
        // One-second pause before the arrow appears.
        Invoker.InvokeDelayed(() => { BeginHowToPlay(); }, 1f);
        // Captured at the start of each run so SetDefaultPosition can return the gate here after
        // it has slid down.
        gatePos = gateObj.transform.position;
        gateStartPos = gatePos;
    }

    // 説明ページ終了時
    public void EndDescription()
    {
        SetDefaultPosition();
    }

    /// <summary>
    /// Kills tweens and coroutines first, so nothing still running moves pieces after they are
    /// placed, then returns every piece to its start pose and clears all flags.
    /// </summary>
    private void SetDefaultPosition()
    {
        mySequence.Kill();
        mySequenceYubi.Kill();
        mySequencePlayer.Kill();
        StopAllCoroutines();

        isSpMoving = false;
        isBulletPush = false;
        isGateMove = false;
        movingType = 0;
        yubiMoveCount = 0;

        rotateX = 0f;
        rotateY = 0f;
        gateObj.transform.position = gateStartPos;

        // Same center as in Start; 540 is half of the 1080-wide layout.
        player.transform.position = new Vector3(540, 352, 0);
        playerBase.transform.position = new Vector3(540, 352, 0);
        playerPaddle.transform.position = new Vector3(540, 352, 0);
        playerPos = player.transform.position;

        smartPhone.transform.position = new Vector3(540, 1090, 0);
        smartPhone.transform.rotation = Quaternion.Euler(0, 0, 0);

        exImage.SetDefaultSize();

        smartPhone.gameObject.SetActive(true);
        gyroArrow.transform.position = new Vector3(352, 996, 0);
        gyroArrow.transform.rotation = Quaternion.Euler(0, 0, 90);
        gyroArrow.gameObject.SetActive(false);

        yubiObj.transform.position = new Vector3(760, 261, 0);
        gyroArrow.gameObject.SetActive(true);
        yubiObj.gameObject.SetActive(false);
        enemyObj.gameObject.SetActive(false);

        // Found by name, hiding bullets left active by the shooting demo. GetComponentsInChildren
        // returns only active objects by default and includes the root's own Transform, so the
        // pool object itself is deactivated as well.
        GameObject poolManager = GameObject.Find("ObjectPoolGui");
        if (poolManager != null)
        {
            Transform[] childrens = poolManager.GetComponentsInChildren<Transform>();
            foreach (Transform child in childrens)
            {
                if(child != null)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Starts the shooting loop and step 1. The arrow grows from scale 0 to 1 over 2 s at the
    /// right-hand marker, then OnComplete starts the rightward motion and schedules StopMovingType
    /// 1.5 s later.
    /// </summary>
    private void BeginHowToPlay()
    {
        isBulletPush = true;
        // Shoot reschedules itself, so this one call starts a loop that never ends; bullets appear
        // only while isBulletPush is true.
        Invoker.InvokeDelayed(() => { Shoot(); }, 0.1f);
        gyroArrow.gameObject.SetActive(true);
        gyroArrow.transform.localScale = new Vector3(0f, 0f, 0f);
        gyroArrow.transform.position = gyroRight.transform.position;
        mySequence = DOTween.Sequence();
        mySequence.Append(gyroArrow.transform.DOScale(1, 2f)).OnComplete(() =>
        {
            movingType = 1;
            isSpMoving = true;
            Invoker.InvokeDelayed(() => { StopMovingType(); }, 1.5f);
        });
    }

    public void StopBullet()
    {
        // Called by the enemy trigger on its 20th hit; the Shoot loop keeps running but fires
        // nothing.
        isBulletPush = false;
    }

    /// <summary>
    /// Ends the current step, hides the arrow by scaling it to zero, and sets it up for the next
    /// step. For example, after step 1 it goes to gyroLeft, rotated 270 degrees, with the left-tilt
    /// text.
    /// </summary>
    private void StopMovingType()
    {
        isSpMoving = false;
        gyroArrow.transform.localScale = new Vector3(0f, 0f, 0f);

        if (movingType == 1)
        {
            gyroArrow.transform.position = gyroLeft.transform.position;
            gyroArrow.transform.rotation = Quaternion.Euler(0, 0, 270);
            switch(Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("スマートフォンを左に傾けると左に移動します"); break;
                case SystemLanguage.Chinese:
                    howToSubText.GetComponent<TextLocalizer>().SetChineseString("将智能手机倾斜到左侧以向左移动"); break;
                default:
                    howToSubText.text = "Tilt the smartphone to the left and proceed to the left."; break;
            }
        }
        else if (movingType == 2)
        {
            gyroArrow.transform.position = gyroBottom.transform.position;
            gyroArrow.transform.rotation = Quaternion.Euler(0, 0, 180);
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("スマートフォンを奥に傾けると前に移動します"); break;
                case SystemLanguage.Chinese:
                    howToSubText.GetComponent<TextLocalizer>().SetChineseString("将智能手机向后倾斜以向前移动"); break;
                default:
                    howToSubText.text = "Tilt the smartphone in the back to move forward."; break;
            }
        }
        else if (movingType == 3)
        {
            gyroArrow.transform.position = gyroTop.transform.position;
            gyroArrow.transform.rotation = Quaternion.Euler(0, 0, 0);
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("スマートフォンを手前に傾けると後ろに移動します"); break;
                case SystemLanguage.Chinese:
                    howToSubText.GetComponent<TextLocalizer>().SetChineseString("将智能手机向您倾斜并向后移动"); break;
                default:
                    howToSubText.text = "Tilt the smartphone toward you and go backward."; break;
            }
            // Starts the gate descending during step 4, so it is on its way down when
            // GateChallenge runs.
            isGateMove = true;
        }
        // Step 4 is the last tilt, so no arrow regrowth or NextMovingType is scheduled and the
        // gate challenge takes over.
        if(movingType >= 4)
        {
            isSpMoving = false;
            GateStart();
            return;
        }
        // The arrow regrows over 1 s, the same delay after which NextMovingType resumes motion.
        mySequence.Append(gyroArrow.transform.DOScale(1, 1f));
        Invoker.InvokeDelayed(() => { NextMovingType(); }, 1f);
    }

    private void GateStart()
    {
        StartCoroutine(GateChallenge());
    }

    /// <summary>
    /// Waits 1.5 s, hides the phone, and tweens all three canoe parts to the gate goal's x over 1
    /// s; the gate's trigger then calls ClearGate.
    /// </summary>
    IEnumerator GateChallenge()
    {
        yield return new WaitForSeconds(1.5f);
        smartPhone.gameObject.SetActive(false);
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("移動してゲートを通過しよう"); break;
            case SystemLanguage.Chinese:
                howToSubText.GetComponent<TextLocalizer>().SetChineseString("移动并通过大门吧"); break;
            default:
                howToSubText.text = "Move and pass through the gate."; break;
        }
        player.transform.DOMoveX(gateGoal.transform.position.x, 1);
        playerBase.transform.DOMoveX(gateGoal.transform.position.x, 1);
        playerPaddle.transform.DOMoveX(gateGoal.transform.position.x, 1);
    }

    /// <summary>
    /// Called by the gate's trigger when the Player collider enters; shows the points message and
    /// starts the enemy step 2 s later.
    /// </summary>
    public void ClearGate()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("ゲートを通過すると得点がもらえます"); break;
            case SystemLanguage.Chinese:
                howToSubText.GetComponent<TextLocalizer>().SetChineseString("你可以通过大门赚取积分"); break;
            default:
                howToSubText.text = "You can earn points by going through the gate."; break;
        }
        Invoker.InvokeDelayed(() => { EnemyAttack(); }, 2f);
    }

    /// <summary>
    /// Advances the step and restarts motion for 1.5 s, after which StopMovingType runs again; the
    /// pair alternates until step 4 ends.
    /// </summary>
    private void NextMovingType()
    {
        movingType++;
        if(movingType >= 5)
        {
            return;
        }
        isSpMoving = true;
        Invoker.InvokeDelayed(() => { StopMovingType(); }, 1.5f);
    }

    /// <summary>
    /// Shows the enemy and moves the canoe to its x so that the running Shoot loop hits it; the
    /// skip toggle appears 1 s later.
    /// </summary>
    private void EnemyAttack()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                howToSubText.GetComponent<TextLocalizer>().SetJapaneseString("敵を倒して得点を稼ごう"); break;
            case SystemLanguage.Chinese:
                howToSubText.GetComponent<TextLocalizer>().SetChineseString("击败敌人并获得积分"); break;
            default:
                howToSubText.text = "Defeat enemies and earn points."; break;
        }
        enemyObj.gameObject.SetActive(true);
        mySequenceYubi.Append(player.transform.DOMoveX(enemyObj.transform.position.x, 1f)).Append(playerBase.transform.DOMoveX(enemyObj.transform.position.x, 1f)).Append(playerPaddle.transform.DOMoveX(enemyObj.transform.position.x, 1f));
        StartCoroutine(CanSkip());
    }

    IEnumerator CanSkip()
    {
        yield return new WaitForSeconds(1f);
        DescriptionSkipToggle.gameObject.SetActive(true);
    }

    //弾を撃つメソッド
    void Shoot()
    {
        //弾を撃っていたら
        if (isBulletPush)
        {
            // Each volley takes one pooled bullet per shot position, parents it to the player so
            // it follows the canoe, and copies that position's pose. With two positions and a 0.1
            // s delay, that is about 20 bullets per second.
            for (int i = 0; i < shotPositions1.Length; i++)
            {
                //オブジェクトプールから弾を取得
                GameObject bulletObject = CanoeHowToObjectPool.current.GetObject(bullet);
                bulletObject.transform.SetParent(player.transform);
                bulletObject.transform.localScale = new Vector3(5, 5, 1);
                //弾の場所をshotPositionと同じに
                bulletObject.transform.position = shotPositions1[i].position;
                bulletObject.transform.rotation = shotPositions1[i].rotation;
                //弾を有効化(SetActiveをtrueに)
                bulletObject.SetActive(true);
            }
        }
        //shotDelayの時間が経ったらShootメソッドをもう一度呼ぶ
        Invoker.InvokeDelayed(() => { Shoot(); }, shotDelay);
    }
}
