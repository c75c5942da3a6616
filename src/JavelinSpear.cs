/*
 * Controls the javelin itself. It starts kinematic as a child of the player; ThrowSpear detaches
 * it, turns on gravity and sets its launch velocity from an angle in degrees and a speed. While it
 * is thrown, FixedUpdate tilts it according to the ratio of current to launch vertical speed and,
 * once the tilt passes -100 degrees, sends SpearFalling to the controller once. FinishThrow
 * freezes it and reports the landing x through JudgePoint, and setDefaultPosition puts it back on
 * the player in its starting pose.
 */
using UnityEngine;
using UnityEngine.UI;

//やりのスクリプト
public class JavelinSpear : MonoBehaviour
{
    public GameObject Player;//プレイヤーを格納する変数
    private GameObject gameController;//JavelinGameControllerクラスを格納する変数
    private Rigidbody2D rgbd;//Rigidbody2Dを格納する変数
    public float rotateAngle;//ジャンプ中にやりの角度を回転させる変数
    private float maxRotateAngle;//バトンの回転の最大角度
    private float velocityY;//ジャンプ時のy速度を格納する変数
    private Vector3 StartPos;//やりの初期位置
    private Quaternion StartRot;//やりの初期回転角度
    private bool isThrowing, isFalling;//投げた瞬間か、やりが落ちはじめたときか、状態を管理する変数

    private void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");//JavelinGameControllerクラスを匿名状態から格納
        rgbd = GetComponent<Rigidbody2D>();//Rigidbody2Dを格納
        rgbd.isKinematic = true;//Rigidbody2Dの物理挙動を無効化(動かすことはできないけど、当たることはできる)
        StartPos = this.transform.position;//やりの初期位置を格納
        StartRot = this.transform.rotation;//やりの初期回転角度を格納
    }

    private void FixedUpdate()
    {
        //角速度(やりの回転)計算
        if (isThrowing && velocityY != 0)
        {
            // Tilt = (vy / launch vy) × launch angle − 90: at launch with 45° it is −45, at the
            // top −90, and falling at 0.3 of the launch speed it is −13.5 − 90 = −103.5; the
            // velocityY check above avoids dividing by zero when the launch had no vertical speed.
            rotateAngle = rgbd.velocity.y / velocityY * maxRotateAngle - 90.0f;//やりのY速度 / やりのy速度の初期値(最大値)でやりの角度をプレイヤーの走っている角度に変更
            this.transform.rotation = Quaternion.Euler(0, 0, rotateAngle);//やりの角度を変更
        }

        // isFalling makes SpearFalling go out only once per throw; FinishThrow clears it for the
        // next one.
        if (!isFalling && rotateAngle < -100.0f)//角度が-100以内で尚且つ落下フラグがまだonでないなら
        {
            isFalling = true;//落下フラグをonにして
            gameController.SendMessage("SpearFalling");//やりが役に倒れ始めた状態を教えるコントローラーの処理に移る
        }
    }

    //やりを投げる演出を行う為の関数
    public void ThrowSpear(int touchCount, float directionPower, float jumpSpeed)
    {
        // Detached so the player's movement no longer carries the spear.
        this.transform.parent = null;//プレイヤーとの親子関係を無くす
        isThrowing = true;
        maxRotateAngle = directionPower;//やりの最大角度は投げる力に
        Debug.Log("touchCount : " + touchCount + " directionPower : " + directionPower + " jumpSpeed : " + jumpSpeed);
        rgbd.isKinematic = false;//Rigidbody2Dの物理挙動を再び有効にする
        rgbd.gravityScale = 2.0f;
        jumpSpeed *= 2.3f;
        rgbd.AddForce(Vector2.right * touchCount * 1.0f);//やりのx速度は投げる前の速度UIが天井にタッチした回数に応じて速くなる
        Vector2 force;
        // Degrees are converted to radians; at 45° with a speed of 10, scaled by 2.3 to 23, each
        // component is about 16.26.
        force.x = Mathf.Cos((Mathf.PI / 180) * directionPower) * jumpSpeed;//x成分は投げる力✕cos(投げる角度)
        force.y = Mathf.Sin((Mathf.PI / 180) * directionPower) * jumpSpeed;//y成分は投げる力✕sin(投げる角度)
        rgbd.velocity = force;//やりの速度を設定する
        // The launch vertical speed is kept as the reference for the tilt ratio in FixedUpdate.
        velocityY = rgbd.velocity.y;
    }

    //着地演出と着地点を判定するコントローラーに知らせるやりの関数
    public void FinishThrow()
    {
        isThrowing = false;
        isFalling = false;
        rgbd.isKinematic = true;//やりの物理挙動を無効化
        rgbd.velocity = Vector3.zero;//やりの速度を0に設定
        // The end state is set before JudgePoint receives the landing x.
        gameController.SendMessage("SetGameStatus", 5);//ゲームの状態を終了演出状態に設定
        gameController.SendMessage("JudgePoint", transform.position.x);//着地点のx座標をコントローラーに渡す
    }

    //ターンエンドで、やりの位置と回転を元に戻す関数
    public void setDefaultPosition()
    {
        this.transform.position = StartPos;//次のプレイの為に、やりの初期位置を格納
        this.transform.rotation = StartRot;
        // Position and rotation are restored in world space first; setting the parent keeps that
        // world pose.
        this.transform.parent = Player.transform;//プレイヤーと再び親子関係にする
    }
}
