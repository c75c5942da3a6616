/*
 * Drives the player through a small GameStatus state machine and talks to the game controller only
 * through SendMessage. The start-up methods walk the player in and, after CanRunning's half-second
 * wait, ask the controller to begin; StartRunning enters the start state, in which Update shows
 * the rigidbody speed. A throw comes either from JavelinThrow with a given direction, or from a
 * press held between ThrowClickStart and ThrowClickEnd whose length sets the angle; both freeze
 * the player, move the camera and pass a count, an angle and a speed to JavelinSpear.ThrowSpear.
 * JavelinThrowFoul, RetryJump and setDefaultPosition bring the player back to ready for another
 * attempt.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

//プレイヤーのスクリプト
public class JavelinPlayer : MonoBehaviour
{
    //ゲーム進行状況
    private enum GameStatus
    {
        ready = 0,
        start = 1,
        flying = 2,
        throwBefore = 3,
        throwing = 4,
        end = 5
    }

    /// <summary>
    /// Held as a GameObject, so every call to the controller is a SendMessage whose method name
    /// string must match a method on that object.
    /// </summary>
    private GameObject gameController;//JavelinGameControllerクラスを格納する変数
    private Rigidbody2D rgbd;// Rigidbody2Dを格納する変数
    private Animator animator;//Animatorクラスを格納する変数
    public MoveToPlayer mainCamera;//メインカメラを格納する変数
    public JavelinSpear spear;//Spearクラスを格納する変数
    private bool startWalk;//スタート前の歩く動きをフラグで管理
    private float startWalkPosX;//スタート前の歩く動きの位置を管理
    /// <summary>
    /// javelinPowerUpValue is read once in Start and JavelinThrow multiplies it in place;
    /// setDefaultPosition does not re-read it.
    /// </summary>
    private float speed, jumpSpeed, javelinPowerUpValue;//速度、ジャンプ速度、やりの強化値
    public Text SpeedText;//速度を表示するテキストUI
    public Slider SpeedSlider;//速度を表示するスライダーUI
    public Image circleGuage;//時計回りに6時から1周回さすゲージ
    /// <summary>
    /// retryJavelinCount counts fouls; RetryJump only resets the player while it is below 3.
    /// </summary>
    private int clickCount, retryJavelinCount;//ボタンを押した回数、やりを投げた回数
    private Vector3 startPos;//プレイヤーの初期位置
    /// <summary>
    /// The press length is measured with wall-clock times rather than frame time.
    /// </summary>
    private DateTime clickStart = new DateTime();//ボタンを押した時間
    private DateTime clickEnd = new DateTime();//ボタンを離した時間
    /// <summary>
    /// Starts as ready, the enum's zero value.
    /// </summary>
    private GameStatus gameStatus;//ゲームの状態を格納する変数
       
    private void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");//GameControllerを格納
        rgbd = GetComponent<Rigidbody2D>();//Rigidbody2Dを格納
        animator = GetComponent<Animator>();//Animatorを格納
        startPos = this.transform.position;//プレイヤーの初期位置を格納
        clickCount = 0;
        SpeedText.text = "-";
        javelinPowerUpValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetJavelinPowerUpValue();//やりの強化値取得
        startWalkPosX = this.transform.position.x;
    }

    private void Update()
    {
        // On platforms other than Android and iPhone, the Space key press and release drive the
        // same two throw methods.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                ThrowClickStart();//投げる前の速度UIのフェーズのタッチ開始を行う関数を呼ぶ
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                ThrowClickEnd();//投げる前の速度UIのフェーズのタッチ終了を行う関数を呼ぶ
            }
        }

        // Speed is refreshed only in the start state, so the UI keeps the last running speed once
        // a throw begins.
        if (gameStatus == GameStatus.start)//ゲーム開始フェーズなら中身を見る
        {
            speed = rgbd.velocity.magnitude;//Vector2 magnitude: ベクトルの長さ(float値)を返します。 V.magnitude は sqrt(V.x * V.x + V.y * V.y + V.z * V.z) と等しくなります。
            SpeedText.text = speed.ToString("F3") + " cm/sec";//速度UI更新
            SpeedSlider.value = speed;//速度UI更新
        }
    }

    private void FixedUpdate()
    {
        if (startWalk)//スタート前に歩いているなら
        {
            // Walks right at 0.9 units per second until StopStartAnimation clears startWalk.
            startWalkPosX += Time.deltaTime * 0.9f;//スタート前に歩く距離を代入
            this.transform.position = new Vector2(startWalkPosX, this.transform.position.y);//スタート前に歩く距離を元にプレイヤーの位置を移動
        }
    }

    //ゲーム開始時の関数
    public void StartAction()
    {
        // Skips the walk-in and asks the controller to begin after the same half-second wait.
        StartCoroutine(CanRunning());
    }

    //スタート前の手を上げるアニメを行うコルーチン
    private IEnumerator GoHandUp()
    {
        yield return new WaitForSeconds(1.0f);
        animator.SetBool("handUp", true);
    }

    //スタート前に手を上げるアニメをストップし、歩き始める関数
    public void StopHandUpAnimation()
    {
        // Swaps the hand-up pose for the walk and turns on the FixedUpdate movement.
        _unsetAnimator("handUp");
        _setAnimator("startWalk");
        startWalk = true;
    }

    //スタート前に歩くアニメをストップする関数
    public void StopStartAnimation()
    {
        _unsetAnimator("startWalk");
        _setAnimator("readyStart");
        startWalk = false;
        // Snaps x to -3 and z to 0, keeping the current y, so every run begins from the same spot.
        this.transform.position = new Vector3(-3.0f, this.transform.position.y, 0.0f);//ゲーム開始前の初期位置に戻す
        StartCoroutine(CanRunning());
    }

    //やりを持って走り出すアニメを元々の位置に戻したら、走り出すゲームフェーズに移行するゲームコントローラーの関数を呼ぶ
    private IEnumerator CanRunning()
    {
        yield return new WaitForSeconds(0.5f);
        // SendMessage by default needs a receiver, so the controller object must have a
        // CanStartRunning method.
        gameController.SendMessage("CanStartRunning");
    }

    //やりを持って走り出すフェーズを行う為の関数
    public void StartRunning()
    {
        // Only from this state can either throw path begin, so a run allows a single throw.
        gameStatus = GameStatus.start;
        this.spear.transform.localPosition = new Vector3(-11.0f, 10.0f, 0.0f);
        // The spear offset and the collider size are changed together for the running pose.
        GetComponent<BoxCollider2D>().size = new Vector2(5.158754f, 3.1f);
        _unsetAnimator("readyStart");
        _setAnimator("runWithStick");
    }

    //やりを投げるときのフェーズを行う関数
    public void JavelinThrow(float directionPower)//引数で投げる方向を決める割合を受け取る
    {
        // Ignored unless the player is running, so repeated calls throw only once.
        if (gameStatus != GameStatus.start) return;

        int gameItemType = AllGameDifinition.gameItemType;//ゲームアイテムのタイプを格納
        // Example: a power value of 1.0 with JavelinPower2 becomes 1.13 for this throw.
        if (gameItemType == (int)AllGameDifinition.gameItemDefine.JavelinPower1)//もしやりパワー1の書類を使用していたら
        {
            javelinPowerUpValue *= 1.05f;//やりの強化値を1.05倍にする
        }
        else if (gameItemType == (int)AllGameDifinition.gameItemDefine.JavelinPower2)//もしやりパワー2の書類を使用していたら
        {
            javelinPowerUpValue *= 1.13f;//やりの強化値を1.13倍にする
        }
        AllGameDifinition.gameItemType = (int)AllGameDifinition.gameItemDefine.NoItem;//ゲームアイテムタイプを「なし」に変更(次のゲーム開始時に間違っていると中身が例えばやりパワー1ならやりの強化値が1.05✕1.05になってしまうから、初期化)
        gameItemType = (int)AllGameDifinition.gameItemDefine.NoItem;
        Debug.Log("javelinPowerUpValue : " + javelinPowerUpValue);
        jumpSpeed = rgbd.velocity.magnitude * 0.6f * javelinPowerUpValue;//速度_ = 速度✕やりの強化値✕0.6
        // 3 is the same value ThrowClickStart sends as (int)GameStatus.throwBefore.
        gameController.SendMessage("SetGameStatus", 3);//ゲームの状態をジャンプに変化させる
        gameStatus = GameStatus.throwing;
        rgbd.velocity = Vector3.zero;//プレイヤーのRigidbody2Dの速度を0にする
        rgbd.isKinematic = true;//プレイヤーのRigidbody2Dの物理挙動を無効にする(動かせないけど、当たることはできる)
        _unsetAnimator("runWithStick");//やりを持って走りアニメを終了
        _setAnimator("throw");//投げるアニメを開始
        mainCamera.CameraStop(false);//メインカメラを着地点を表示するために停止させる
        mainCamera.JavelinThrowing(true, 50.0f, 12.0f);
        this.spear.ThrowSpear(clickCount, directionPower, jumpSpeed);//やりを投げる関数を呼び出し、投げた瞬間のクリック回数、投げる方向、ジャンプ速度、を渡す
    }

    //スローイングボタンを移動させ始めるフェーズの為の関数
    public void ThrowClickStart()
    {
        // Unlike JavelinThrow, this keeps the full running speed without the 0.6 factor and
        // applies no item multiplier; the throw itself waits for ThrowClickEnd.
        if (gameStatus != GameStatus.start) return;

        gameStatus = GameStatus.throwBefore;
        gameController.SendMessage("SetGameStatus", (int)GameStatus.throwBefore);
        jumpSpeed = rgbd.velocity.magnitude * javelinPowerUpValue;
        animator.SetBool("runWithStick", false);//投げる為の演出に移行するフラグ
        // The player stops at the press and stays frozen until a reset makes the rigidbody
        // non-kinematic again.
        rgbd.velocity = Vector3.zero;
        rgbd.isKinematic = true;
        clickStart = DateTime.Now;//ボタンが押された時間を記録
    }

    //スローイングボタンが押され終わった瞬間の関数
    public void ThrowClickEnd()
    {
        // Only acts after ThrowClickStart, so a release without a matching press is ignored.
        if (gameStatus != GameStatus.throwBefore) return;

        mainCamera.CameraStop(false);//メインカメラを着地点を表示するために停止させる
        mainCamera.JavelinThrowing(true, 50.0f, 12.0f);
        gameStatus = GameStatus.throwing;
        _unsetAnimator("runWithStick");//やりを持って走りアニメを終了
        _setAnimator("throw");//投げるアニメを開始
        clickEnd = DateTime.Now;//ボタンが押されていた時間記録
        TimeSpan pressTime = clickEnd - clickStart;//押された時間の差分を計算
        // Seconds and Milliseconds are the components of the span, and adding them gives the
        // length in seconds as long as the press is under a minute.
        int sec = pressTime.Seconds;//差分の秒を取得
        int milsec = pressTime.Milliseconds;//差分のミリ秒を取得
        float totalSec = sec + (milsec / 1000f);//秒とミリ秒を合わせて時間表記
        // 58 degrees per second held: 0.5 s gives 29°, 0.1 s gives 5.8° and is raised to 10°, and
        // 1.6 s gives 92.8° and is capped at 88°.
        float angle = totalSec * 29.0f * 2.0f;//角度の計算
        if (angle < 10.0f)//最低角度は10°
        {
            angle = 10.0f;
        }
        if (angle > 88.0f)//最大角度は88°
        {
            angle = 88.0f;
        }
        // The angle is passed in degrees; ThrowSpear converts it to radians.
        this.spear.ThrowSpear(clickCount, angle, jumpSpeed);//やりを投げる関数を呼び出し、投げた瞬間のクリック回数、投げる方向、ジャンプ速度、を渡す
    }

    //ジャンプしたがフィールド外へ着地し続けた場合の関数
    public void JavelinThrowFoul()
    {
        // flying also marks a foul already being handled, so further calls are ignored until
        // RetryJump or setDefaultPosition changes the state.
        if (gameStatus == GameStatus.flying) return;
        Debug.Log("JavelinThrowFoul###");
        gameStatus = GameStatus.flying;
        retryJavelinCount++;
        rgbd.isKinematic = false;//歩きアニメの為、Rigidbody2Dの物理挙動を再び有効にする
        rgbd.velocity = Vector3.zero;//プレイヤーのRigidbody2Dの速度を0にする
        // Started by name, so it can also be stopped with StopCoroutine("RetryJump").
        StartCoroutine("RetryJump");
    }

    //コンティニューコルーチンを終わらせる処理
    public void setDefaultPosition()
    {
        Debug.Log("setDefaultPosition");
        // Resets position, state, physics, animation and gauge; retryJavelinCount and the walk
        // flag are left as they are.
        gameStatus = GameStatus.ready;
        rgbd.isKinematic = false;//歩きアニメの為、Rigidbody2Dの物理挙動を再び有効にする
        clickCount = 0;
        mainCamera.JavelinThrowing(false, 50.0f, 12.0f);
        this.transform.position = startPos;//初期位置に戻す
        _unsetAnimator("runWithStick");//やりを持った歩きアニメをストップ
        _unsetAnimator("throw");//投げアニメをストップ
        circleGuage.fillAmount = 0;
    }

    public void ThrowFinishAnimation()
    {
        _unsetAnimator("throw");//投げアニメをストップ
    }

    //着地地点がフィールド外の場合の下層階層のコルーチン処理
    private IEnumerator RetryJump()
    {
        yield return new WaitForSeconds(3.0f);
        // With fouls counted 1 and 2 the player is reset; on the third the state stays flying, so
        // JavelinThrowFoul ignores every later call.
        if (retryJavelinCount < 3)
        {
            this.transform.position = startPos;//初期位置に戻す
            gameStatus = GameStatus.ready;
            rgbd.isKinematic = false;//歩きアニメの為、Rigidbody2Dの物理挙動を再び有効にする
            clickCount = 0;//投げる前の速度UIの天井タッチ回数を0に設定
            jumpSpeed = 0;//ジャンプ速度を0に設定
        }
    }

    //アニメーターをつける為の関数
    private void _setAnimator(string value)
    {
        animator.SetBool(value, true);
    }

    //アニメーターを外す為の関数
    private void _unsetAnimator(string value)
    {
        animator.SetBool(value, false);
    }
}
