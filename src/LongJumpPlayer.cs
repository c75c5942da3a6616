/*
 * The long-jump athlete, after TrippleJumpPlayer. StartAction applies a jump item and tells the
 * controller half a second later that the run can start; PlayerRun moves him while he runs. The
 * first jump tap sends him off at the gauge angle (best at 45 degrees) with a speed taken from his
 * run; a second tap in the air gives one push upward. Once he starts to fall he reports
 * SetGameStatus(3) and PlayerFalling, so the controller's landing trigger takes him.
 */
using System.Collections;
using UnityEngine;

public class LongJumpPlayer : MonoBehaviour {
    private enum GameStatus
    {
        ready,
        start,
        jumping,
        flying,
        end
    }

    private LongJumpGameController gameController;
    private Rigidbody2D rgbd;
    private Animator animator;

    private float jumpSpeed;
    private float jumpPowerUpValue;
    private float jumpGravityScale;
    // 空中でのもうひと伸び
    private float jumpUpPower;

    private bool isFalling;

    private Vector3 startPos;

    GameStatus gameStatus;

    // Use this for initialization
    void Start () {
        gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<LongJumpGameController> ();
        rgbd = GetComponent<Rigidbody2D> ();
        animator = GetComponent<Animator> ();
        jumpPowerUpValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetJumpPowerUpValue ();
        Debug.Log ("jumpPowerUpValue : " + jumpPowerUpValue);
        jumpGravityScale = 2.2f;
        jumpUpPower = 4f;
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update () {
        if (gameStatus == GameStatus.jumping && isFalling == false) {
            if (rgbd.velocity.y < 0f) {
                Debug.Log ("long jump falling");
                isFalling = true;
                gameController.SetGameStatus (3);
                gameController.PlayerFalling ();
                _unsetAnimator ("jump");
                _setAnimator ("jumpEnd");
            }
        }
    }

    // Start ボタンがタップされた時に始まるアクション
    public void StartAction(){
        // ジャンプ力アップのアイテム
        switch (AllGameDifinition.gameItemType) {
            case 7:
            jumpPowerUpValue *= 1.05f;
            break;
            case 8:
            jumpPowerUpValue *= 1.15f;
            break;
            default:
            break;
        }
        StartCoroutine (CanRunning ());
    }

    IEnumerator CanRunning(){
        yield return new WaitForSeconds (0.5f);
        gameController.CanStartRunning ();
    }

    // スタートライン通過したトリガー
    public void StartRunning(){
        gameStatus = GameStatus.start;
        _unsetAnimator ("readyStart");
        _setAnimator ("run");
    }

    // ジャンプ（角度はゲージ×90度）
    public void PlayerJump(float angle){
        Debug.Log ("angle : " + angle);
        // Running でない時はジャンプ禁止
        if (gameStatus != GameStatus.start) {
            return;
        }
        gameStatus = GameStatus.jumping;
        isFalling = false;

        // 45度から外れるほど距離にペナルティ
        jumpSpeed = rgbd.velocity.magnitude * 0.6f * jumpPowerUpValue * (1.3f - System.Math.Abs (45 - angle) / 150f);
        if (angle < 25f) {
            angle = 25f;
        }
        Debug.Log ("jump power : " + jumpSpeed + " : angle : " + angle);

        rgbd.gravityScale = jumpGravityScale;
        Vector2 v;
        v.x = Mathf.Cos (Mathf.Deg2Rad * angle) * jumpSpeed;
        v.y = Mathf.Sin (Mathf.Deg2Rad * angle) * jumpSpeed;
        rgbd.velocity = v;

        _unsetAnimator ("run");
        _setAnimator ("jump");
    }

    // 空中でもう一度タップした時のひと伸び
    public void PlayerJumpUp(){
        if (gameStatus != GameStatus.jumping) {
            return;
        }
        Debug.Log ("jump up");
        rgbd.velocity = new Vector2 (rgbd.velocity.x, rgbd.velocity.y + jumpUpPower);
    }

    // ジャンプが終了した時
    public void JumpFinish(){
        Debug.Log("JumpFinish");
        rgbd.velocity = Vector3.zero;
        gameStatus = GameStatus.end;
        _unsetAnimator ("jumpEnd");
    }

    // ジャンプタイミングに失敗した時の処理
    public void JumpFault(){
        Debug.Log("JumpFault");
        rgbd.velocity = Vector3.zero;
        gameStatus = GameStatus.flying;
        _unsetAnimator ("run");
        _setAnimator ("readyStart");
    }

    public void setDefaultPosition(){
        Debug.Log ("setDefaultPosition");
        rgbd.velocity = Vector2.zero;
        rgbd.gravityScale = 1.0f;
        transform.position = startPos;
        // 止める
        gameStatus = GameStatus.ready;
        isFalling = false;
        // もう１度スタート前の状態になる
        _unsetAnimator ("run");
        _unsetAnimator ("jump");
        _unsetAnimator ("jumpEnd");
        _setAnimator ("readyStart");
    }

    void _setAnimator(string value){
        animator.SetBool (value, true);
    }
    void _unsetAnimator(string value){
        animator.SetBool (value, false);
    }
}
