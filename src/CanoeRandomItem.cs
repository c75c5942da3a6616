/*
 * Spawns a falling item at a preset start position, moves it down each frame and recycles it by
 * deactivating its parent object. A caller starts the item with SetStartFlag(true). After a 0.2 s
 * wait, type 6 asks the game controller to show a black hole for 5 s and does not move. Every
 * other type gets a fall speed and starts moving. When the player touches the item, its type
 * either deals damage, restores life or adds points. The item then fades out and its parent is
 * hidden until it is started again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanoeRandomItem : MonoBehaviour
{
    //スタート位置
    public Vector2 startPos;
    //生成タイプ
    public int itemType;
    //得点
    public int itemPoint;
    //結果Text
    public Text resultText;

    //カメラ
    private Camera mainCamera;
    //移動フラグ
    private bool isStart;
    //移動方向
    private moveDirection direction;
    //速度
    private float speed;
    //移動位置(y)
    private float posY;
    // レンダラーを入れるための変数を用意
    private SpriteRenderer renderer;
    /// <summary>
    /// Opaque white, applied again at every start because the fade after a pickup leaves the
    /// sprite's alpha at 0.
    /// </summary>
    private Color normalColor;

    //ゲームコントローラー
    private CanoeGameController gameController;

    //線の移動の種類
    private enum moveDirection
    {
        none,
        right,
        left,
    }

    void Start()
    {
        Debug.Log("random item : " + transform.position);
        GameObject mainCameraObj = GameObject.Find("Main Camera");
        mainCamera = mainCameraObj.GetComponent<Camera>();

        GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
        gameController = gameControllerObj.GetComponent<CanoeGameController>();

        renderer = GetComponent<SpriteRenderer>();
        normalColor = new Color(1f, 1f, 1f, 1f);
    }

    void Update()
    {
        if (!isStart)
        {
            return;
        }

        // The lower bound is the flipped y from getScreenBottomRight scaled by 1.5. For example, a
        // flipped y of -5 hides the item once it drops below -7.5.
        if (transform.position.y < getScreenBottomRight().y * 1.5f)
        {
            // Hides the parent rather than this object. isStart stays true, but Update stops
            // running while the hierarchy is inactive.
            transform.parent.gameObject.SetActive(false);
        }

        // Movement is per frame and not scaled by time. A speed of 0.1 moves the item 0.1 world
        // units every rendered frame.
        posY -= speed;
        transform.position = new Vector2(transform.position.x, posY);
    }

    //スタート位置から移動を開始
    public void SetStartFlag(bool flag)
    {
        // Passing false does nothing. An item stops only when its parent is deactivated.
        if (flag)
        {
            StartCoroutine(MoveRandomItem());
        }
    }

    //アイテムの取得間隔を設けるためにwaitをいれる
    private IEnumerator MoveRandomItem()
    {
        // The 0.2 s delay spaces out pickups before the item appears or moves again.
        yield return new WaitForSeconds(0.2f);
        // Type 6 keeps its current position and never sets isStart. The controller is told to show
        // the black hole there, and DisappearBlackHole ends it.
        if (itemType == 6)
        {
            gameController.AppearBlackHole(true, transform.position);
            StartCoroutine(DisappearBlackHole());
        }
        else
        {
            renderer.color = normalColor;
            if (resultText)
            {
                resultText.text = string.Empty;
                transform.Find("Canvas").gameObject.SetActive(true);
            }
            // Types 1, 4 and 5 fall at 0.1 per frame, and types 2, 3 and 7 at 0.2. Any other type
            // keeps the speed left from its last start, which is 0 on the first start.
            if (itemType == 1)
            {
                speed = 0.1f;
            }
            else if (itemType == 2)
            {
                speed = 0.2f;
            }
            else if (itemType == 3)
            {
                speed = 0.2f;
            }
            else if (itemType == 4)
            {
                speed = 0.1f;
            }
            else if (itemType == 5)
            {
                speed = 0.1f;
            }
            else if (itemType == 7)
            {
                speed = 0.2f;
            }
            // Resetting to startPos lets a recycled object begin each run from the same spot. posY
            // must then be re-read because Update moves the item from posY, not from the
            // transform.
            transform.position = startPos;

            posY = transform.position.y;
            isStart = true;
        }
    }

    private IEnumerator DisappearBlackHole()
    {
        yield return new WaitForSeconds(5.0f);
        transform.parent.gameObject.SetActive(false);
        gameController.AppearBlackHole(false, transform.position);
    }

    //衝突判定
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only Bullet and Player contacts pass this filter, and only Player contacts change
        // anything below.
        if (other.tag != "Bullet" && other.tag != "Player")
        {
            return;
        }

        if (other.tag == "Player")
        {
            // Type 4 costs the player 2 hit points and type 7 gives back 1. Every other type adds
            // itemPoint to the score and shows it as text, e.g. "30 P" for 30.
            if (itemType == 4)
            {
                if (resultText) resultText.text = "damage ...";
                other.GetComponent<CanoePlayer>().Damage(2);
            }
            else if (itemType == 7)
            {
                if (resultText) resultText.text = "Life Up !!";
                other.GetComponent<CanoePlayer>().GetHitPoint(1);
            }
            else
            {
                if (resultText) resultText.text = itemPoint.ToString() + " P";
                gameController.AddPoint(itemPoint);
            }

            // The item keeps falling while it fades, because isStart is still set.
            _alphaTweening();
        }
    }

    //DoTweenによる透明化アニメーション
    private void _alphaTweening()
    {
        // Tweens the sprite's alpha from its current value to 0 over 1 s. When the tween
        // completes, it clears the text and hides the parent, which finishes the recycle.
        DOTween.ToAlpha(() => renderer.color, color => renderer.color = color, 0f, 1f).OnComplete(() =>
        {
            if (resultText) resultText.text = string.Empty;
            transform.parent.gameObject.SetActive(false);
        });
    }

    private IEnumerator ChangeNormalColor()
    {
        yield return new WaitForSeconds(0.1f);
        renderer.color = normalColor;
    }

    //引数で指定したのスクリーンの角（ワールド座標に変換した）を返す（スクリーンの左上の角）
    private Vector3 getScreenTopLeft()
    {
        Vector3 pos = mainCamera.ScreenToWorldPoint(Vector3.zero);
        // Y軸の座標を反転
        pos.Scale(new Vector3(1, -1, 1));
        return pos;
    }

    //引数で指定したのスクリーンの角（ワールド座標に変換した）を返す（スクリーンの右下の角）
    private Vector3 getScreenBottomRight()
    {
        // Converts the screen's top-right pixel corner to world space and negates its y. Update
        // uses that y as the base of its lower bound.
        Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // Y軸の座標を反転
        pos.Scale(new Vector3(1, -1, 1));
        return pos;
    }
}
