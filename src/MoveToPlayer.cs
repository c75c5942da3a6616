/*
 * Moves the orthographic camera to follow the athlete, with the mode chosen by inspector flags and
 * by calls from the event logic. Hurdles follow the player vertically, and the trampoline mode
 * zooms out in steps as the player climbs. Running follows the player on x. After PlayerJumping or
 * JavelinThrowing the camera zooms out for one second (a javelin still climbing above the view's
 * height widens it further), and SetJavelinFalling zooms it back in for one second. Coroutines
 * clear the flags shared with FixedUpdate, so the order of calls decides which zoom branch runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveToPlayer : MonoBehaviour {
    public GameObject player;
    public GameObject Spear;
    public float yValue = 0f;
    public float addX;
    public float addY;
    public bool isAspectRatio;
    public bool isVertical;
    public bool isTrampoline;

    
    private Camera MainCamera;
    private bool isJavelinThrowing = false;
    // やり投げ投てき後のやり位置調整用の変数
    private float spearPosYLimit;

    private bool isLongJumping = false;
    private float longJumpMoveCameraPosY;
    private bool javelinStart = false; //true:やり投げ開始前の値をここで代入
    private bool javelinFalling;
    private float cameraDefaultSize;
    private float zoomValue;  //少しづつ値代入
    private float zoomMinusValue;
    private float cameraSize; //zoomDefaultSize + zoomValue
    private bool isStop = false;
    private bool isLerp = false;

    //(input) 画面サイズに使用
    private int height;
    private int width;

    private float screenY;
    private float limitTop;
    private float limitBottom;
    //(output)
    private float spearPosY; //やりのCross時のY座標(やり投げ投てき後のやり位置調整に使用)

    private int posType;

    void Start() {
        //isVertival : 縦持ち
        //!isVertical : 横持ち
        MainCamera = this.GetComponent<Camera>();
        cameraDefaultSize = 12;
        // Both corner helpers negate y, so top minus bottom gives the positive height of the view
        // in world units.
        spearPosYLimit = getScreenTopLeft().y - getScreenBottomRight().y;
        
        if (isAspectRatio) {
            float aspect = (float)Screen.height / (float)Screen.width;
            width = Screen.width;
            // Scales the x offset against 16:9. At 1920x1080 the aspect is 0.5625 and addX is
            // unchanged; at 2436x1125 it is about 0.462, so addX grows by about 1.22.
            addX *= (0.5625f / aspect);
        }
        if (isVertical) {
            height = Screen.height;
            // Scales the y offset in proportion to a 1920-pixel-tall screen, so a 960-pixel screen
            // halves it.
            addY *= (height / 1920f);
        }
        if (isTrampoline) {
            //(setter)　カメラが止まる範囲と、カメラマンが走る時の限界値設定
            limitTop = getScreenTopLeft().y;
            // With the camera centred at y 0, limitTop equals half the view height and limitBottom
            // comes out as zero.
            limitBottom = getScreenTopLeft().y + getScreenBottomRight().y;

            cameraDefaultSize = 8;

            Vector3 topLeft = GameObject.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 0));
            topLeft.Scale(new Vector3(1, -1, 1));


            screenY = topLeft.y;

            Debug.Log(screenY);
        }
        
    }
    
    void FixedUpdate() {
        //(setter) ポール走１００ｍで使用
        if (isStop) return;

        //(setter) ポール走(投てき系以外)
        if (isTrampoline) {
            _trampolineFixedUpdate();
            return;
        }
        if (isVertical) { //ハードル
            // Hurdles: x is pinned at 0, z is -10 to stay in front of the 2D scene, and y follows
            // the player plus the scaled addY.
            transform.position = new Vector3(0, player.transform.position.y + addY, -10);
        }
        else {
            //(setter) 走り幅・やり投げの条件式
            if (!isJavelinThrowing && !isLongJumping) { //走り幅で使用
                if (isLerp) {
                    Vector3 newPos = new Vector3(player.transform.position.x + addX, transform.position.y, -10);
                    // With SetLerpFlag(true), x eases toward the player at a rate of 5 per second
                    // and the current y is kept instead of yValue.
                    transform.position = Vector3.Lerp(transform.position, newPos, 5 * Time.deltaTime);
                }
                else {
                    transform.position = new Vector3(player.transform.position.x + addX, yValue, -10);
                }
            }
            else { //走り幅(軸足がついた以降の処理)・やり投げで使用
                if (isLongJumping) {
                    _longJumpFixedUpdate();
                }
                else {
                    _javelinFixedUpdate();
                }
            }
        }
    }

    //ポール走用のカメラ処理
    void _trampolineFixedUpdate() {
        float playerPosY = player.transform.position.y;

        // Zoom bands are fractions of limitTop: below 0.7 the default size, then 1.5, 1.7, 1.9,
        // 2.3 and 2.6 times it. With limitTop 8, a player at y 10 is in the 1 to 1.3 band and gets
        // 8 * 1.7 = 13.6.
        if (playerPosY < limitTop * 0.7f) {
            cameraSize = cameraDefaultSize;
            Debug.Log("1");
        }
        else if (playerPosY >= limitTop * 0.7f && playerPosY < limitTop * 1f) {
            cameraSize = cameraDefaultSize * 1.5f;
            Debug.Log("2");
        }
        else if (playerPosY >= limitTop * 1f && playerPosY < limitTop * 1.3f) {
            cameraSize = cameraDefaultSize * 1.7f;
            Debug.Log("3");
        }
        else if (playerPosY >= limitTop * 1.3f && playerPosY < limitTop * 1.6f) {
            cameraSize = cameraDefaultSize * 1.9f;
            Debug.Log("4");
        }
        else if (playerPosY >= limitTop * 1.6f && playerPosY < limitTop * 2f) {
            cameraSize = cameraDefaultSize * 2.3f;
            Debug.Log("5");
        }
        else if (playerPosY >= limitTop * 2f) {
            cameraSize = cameraDefaultSize * 2.6f;
            Debug.Log("6");
        }
        else {
            Debug.Log("7");
        }

        // Eases toward the band's size at a rate of 2 per second instead of snapping.
        MainCamera.orthographicSize = Mathf.Lerp(MainCamera.orthographicSize, cameraSize, 2f * Time.deltaTime);
    }

    //走り幅用のカメラ処理
    void _longJumpFixedUpdate() {
        if (javelinStart) {
            // During the first second after PlayerJumping, the camera zooms out by 0.1 per step
            // only once the player has passed the recorded threshold.
            if (player.transform.position.y > longJumpMoveCameraPosY) {
                zoomValue += 0.1f;
                cameraSize = cameraDefaultSize + zoomValue;
                spearPosY = Spear.transform.position.y;
            }
        }
        else {
            if (javelinFalling) {
                // Shrinks by growing steps of 0.05, 0.10, 0.15 and so on. From a fresh start at
                // 15, it passes 10 after 14 steps, because 0.05 * 14 * 15 / 2 = 5.25.
                if (cameraSize > 10) {
                    zoomMinusValue += 0.05f;
                    cameraSize -= zoomMinusValue;
                }
            }
        }

        MainCamera.orthographicSize = Mathf.Lerp(MainCamera.orthographicSize, cameraSize, 20 * Time.deltaTime);

        //プレイヤーX座標を変更させず、Y座標のみを変化させる。
        Vector3 newPos = new Vector3(player.transform.position.x + addX, transform.position.y, -10);
        transform.position = Vector3.Lerp(transform.position, newPos, 5 * Time.deltaTime);
    }

    //やり投げ用のカメラ処理
    void _javelinFixedUpdate() {
        if (javelinStart) {
            zoomValue += 0.1f;
            cameraSize = cameraDefaultSize + zoomValue;
            spearPosY = Spear.transform.position.y;
        }
        else {
            if (javelinFalling) {
                // Zooms in with the same accelerating steps, stopping once the size is no more
                // than two below the default.
                if (cameraSize > cameraDefaultSize - 2f) {
                    zoomMinusValue += 0.05f;
                    cameraSize -= zoomMinusValue;
                }
            }
            else {
                if (spearPosY > spearPosYLimit && cameraSize < cameraDefaultSize + 15) {
                    if (Spear.transform.position.y > spearPosY)
                        cameraSize *= (Spear.transform.position.y / spearPosY);
                }
                spearPosY = Spear.transform.position.y;
            }
        }

        MainCamera.orthographicSize = Mathf.Lerp(MainCamera.orthographicSize, cameraSize, 20 * Time.deltaTime);
        //プレイヤーをやりの位置にあわす
        transform.position = new Vector3(Spear.transform.position.x, yValue, -10);
    }

    /// <summary>
    /// Starts the long-jump zoom by resetting the target and base size to cameraSize. javelinStart
    /// clears itself after one second.
    /// </summary>
    public void PlayerJumping(bool flag, float posYLimit = 50, float cameraSize = 12f) {
        Debug.Log("player jumping : " + player.transform.position.y);
        isLongJumping = flag;
        this.cameraSize = cameraSize;
        cameraDefaultSize = cameraSize;
        zoomValue = 0;
        javelinStart = true;
        // Threshold half a view above the player: with a view 24 units tall and the player at y 2,
        // it is 2 + 12 = 14.
        longJumpMoveCameraPosY = player.transform.position.y + ((getScreenTopLeft().y - getScreenBottomRight().y) / 2);
        Debug.Log("longJumpMoveCameraPosY : " + longJumpMoveCameraPosY);
        StartCoroutine(javelinCameraZoomStop());
    }

    /// <summary>
    /// Starts the javelin zoom-out. The target becomes the default plus 0.1 per physics step for
    /// one second, so at 50 steps per second it rises by about 5.
    /// </summary>
    public void JavelinThrowing(bool flag, float posYLimit = 50, float cameraSize = 12f) {
        isJavelinThrowing = flag;
        cameraDefaultSize = cameraSize;
        zoomValue = 0;
        javelinStart = true;
        StartCoroutine(javelinCameraZoomStop());
    }

    public void CameraStop(bool flag) {
        isStop = flag;
    }

    public void SetLerpFlag(bool flag) {
        isLerp = flag;
    }

    public void SetJavelinFalling(bool flag) {
        javelinFalling = flag;
        // The zoom-in runs for one second, after which the coroutine clears javelinFalling.
        StartCoroutine(javelinCameraZoomDownStop());
    }

    private IEnumerator javelinCameraZoomStop() {
        yield return new WaitForSeconds(1f);
        javelinStart = false;
    }

    private IEnumerator javelinCameraZoomDownStop() {
        yield return new WaitForSeconds(1f);
        javelinFalling = false;
    }

    /// <summary>
    /// Returns the world point under the bottom-left screen pixel with y negated.
    /// </summary>
    private Vector3 getScreenTopLeft() {
        Vector3 topLeft = MainCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        topLeft.Scale(new Vector3(1, -1, 1));
        return topLeft;
    }

    private Vector3 getScreenBottomRight() {
        Vector3 bottomRight = MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        bottomRight.Scale(new Vector3(1, -1, 1));
        return bottomRight;
    }
}
