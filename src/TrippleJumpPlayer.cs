/*
 * Moves the triple-jump player by tracking a GameStatus and a jump counter, setting Rigidbody2D
 * velocity directly for each hop and switching Animator bools for each pose. A
 * TrippleJumpGameController found by tag is told when running may start and when the player begins
 * to fall. The order the code expects is: StartRunning, then PlayerJump for the take-off, then
 * TrippleJumping at each landing, and JumpFinish or setDefaultPosition at the end. The take-off
 * speed comes from the running speed times a power-up value, and the later hops reuse that base
 * with penalties based on the jump angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TrippleJumpPlayer : MonoBehaviour {
    private enum GameStatus
    {
        ready,
        start,
        flying,
        jumpbefore,
        jumping,
        end
    }

    private TrippleJumpGameController gameController;
    private Rigidbody2D rgbd;
    private Animator animator;

    public Text playerSpeedText;
    public Slider slider;
    public Text jumpUpResultText;

    private bool startWalk;
    private float startWalkPosX;
    private float power;
    private float jumpSpeed;
    /// <summary>
    /// Base speed fixed at take-off. Every hop computes jumpSpeed from it, and a timed tap raises
    /// it by 2 percent.
    /// </summary>
    private float jumpSpeedOrg;
    private float jumpPowerUpValue;
    /// <summary>
    /// Angle in degrees taken from the latest PlayerJump call.
    /// </summary>
    private float directionPower;

    private bool isFalling;
    
    private int jumpCount;
    /// <summary>
    /// jumpCount counts hops; jumpTapCount counts hops plus taps that were rejected. The timing
    /// bonus is given only while the two are equal.
    /// </summary>
    private int jumpTapCount;

    /// <summary>
    /// Open only for the 0.1 s between TrippleJumping and JudgeJumpTiming.
    /// </summary>
    private bool isTimingChance;

    private System.DateTime clickStart;
    private System.DateTime clickEnd;

    private Vector3 startPos;

    GameStatus gameStatus;

    private float jumpGravityScale;

    // Use this for initialization
    void Start () {
        // Writes AllGameDifinition.passDistance from the current difficulty.
        AllGameDifinition.setJumpInfo();
        gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<TrippleJumpGameController> ();
        rgbd = GetComponent<Rigidbody2D> ();
        animator = GetComponent<Animator> ();
        playerSpeedText.text = string.Empty;
        jumpPowerUpValue = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetTrippleJumpPowerUpValue ();
        Debug.Log ("jumpPowerUpValue : " + jumpPowerUpValue);
        jumpGravityScale = 2.2f;
        jumpCount = 0;
        jumpTapCount = 0;
        // Saved so setDefaultPosition can return the player to it.
        startPos = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        // Shows speed only in the start status. Every other status leaves the last text in place.
        if (gameStatus == GameStatus.start) {
            playerSpeedText.text = rgbd.velocity.magnitude.ToString("F3") + " cm/sec";
            slider.value = rgbd.velocity.magnitude;

        }else if(gameStatus == GameStatus.jumping && isFalling == false){
            // The first frame with a negative vertical velocity marks the top of the arc. The
            // controller gets status 3 and the landing pose for this hop is shown. isFalling keeps
            // this to once per hop until TrippleJumping clears it.
            if (rgbd.velocity.y < 0f) {
                Debug.Log("rejump falling" + jumpCount);
                gameController.SetGameStatus(3);
                isFalling = true;
                // モーション
                if(jumpCount == 1){
                    _unsetAnimator("firstJump");
                    _setAnimator("firstJumpEnd");
                }else if(jumpCount == 2){
                    _unsetAnimator("secondJump");
                    _setAnimator("secondJumpEnd");
                }else if(jumpCount == 3){
                    _unsetAnimator("thirdJump");
                    _setAnimator("thirdJumpEnd");
                }
            }
        }
	}

    // Start ボタンがタップされた時に始まるアクション
    public void StartAction(){

        // ボーナス動物だったらスピードあげる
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

    // 手を挙げるモーションを開始する
    IEnumerator GoHandUp(){
        yield return new WaitForSeconds (1.0f);
        animator.SetBool ("handUp", true);
    }

    //　手を挙げる行動がスタートしたトリガー
    public void StopHandUpAnimation(){
        _unsetAnimator ("handUp");

        _setAnimator ("startWalk");
        startWalk = true;
    }

    // 歩く行動がストップしたトリガー
    public void StopStartAnimation(){
        _unsetAnimator ("startWalk");
        _setAnimator ("readyStart");
        startWalk = false;
        // Snaps to x -3 so running always starts from the same point.
        transform.position = new Vector3 (-3f, transform.position.y, 0f);
        StartCoroutine (CanRunning ());
    }

    IEnumerator CanRunning(){
        yield return new WaitForSeconds (0.5f);
        gameController.CanStartRunning ();
    }

    /// <summary>
    /// startWalkPosX is only changed here. It starts at its default 0 and grows by 0.9 units per
    /// second.
    /// </summary>
    void FixedUpdate(){
        
        if (startWalk) {
            startWalkPosX += Time.deltaTime * 0.9f;
            transform.position = new Vector2 (startWalkPosX, transform.position.y);
        }else{
            return;
        }
    }


    // スタートライン通過したトリガー
    public void StartRunning(){
        gameStatus = GameStatus.start;
        _unsetAnimator ("readyStart");
        _setAnimator ("run");
    }

    // 直立状態からのジャンプ
    void smallJump(){
        Debug.Log ("#########################");
        
        gameStatus = GameStatus.jumping;
        //velocityをゼロにすることで、ジャンプを静止
        rgbd.velocity = Vector3.zero;
        rgbd.isKinematic = true;
        Debug.Log ("jumpCount ++ 1");
        jumpCount++;
        jumpTapCount++;
        //静止状態解除
        rgbd.isKinematic = false;
        rgbd.gravityScale = jumpGravityScale;

        StartCoroutine( FirstJump());
	}

    /// <summary>
    /// Counts 0 to 2 forward to JumpButtonDown, and larger counts do nothing. The angle is still
    /// stored in every case, which changes what JumpLast later uses.
    /// </summary>
    public void PlayerJump(float angle){
        Debug.Log("power : " + angle);
        directionPower = angle;

        switch (jumpCount){
            case 0:
                JumpButtonDown ();
                break;
            case 1:
                JumpButtonDown ();
                break;
            case 2:
                JumpButtonDown ();
                break;
            
            default:
                break;
            }
    }


    /// <summary>
    /// Three outcomes. Outside the start status the tap only increments jumpTapCount. In the start
    /// status, with the 0.1 s window open and the counts equal, the tap earns the 2 percent bonus.
    /// Otherwise only a tap at jumpCount 0 becomes the take-off.
    /// </summary>
    public void JumpButtonDown(){
        Debug.Log ("#########################2");
        // Running でない時はジャンプ禁止
        if (gameStatus != GameStatus.start) {
            jumpTapCount++;
            Debug.Log ("gameStatus != GameStatus.start => return" + gameStatus);
            return;
        }
        Debug.Log ("###################jumpcount : " + jumpCount + " : jumpTapCount : " + jumpTapCount + " : " + isTimingChance);

        if (jumpTapCount < 3 && isTimingChance == true && jumpCount == jumpTapCount) {
            Debug.Log ("Timing Success !!!!!!!!");
            jumpSpeedOrg *= 1.02f;
            jumpUpResultText.text = "Success! PowerUp";
            StartCoroutine (RemoveJumpUpResultText ());
            return;
        }

        // ジャンプが3回目以降の時もジャンプ禁止
        if (jumpCount >= 1) {
            return;
        }

        Debug.Log ("jumpCount ++ 2");
        jumpCount++;
        jumpTapCount++;
        // スタート地点での横移動速度を測定
        gameStatus = GameStatus.jumping;
        if (jumpCount == 1) {
            // Example: running at 20 units/s with a power-up of 1.0 gives 20 × 0.24 = 4.8.
            jumpSpeed = rgbd.velocity.magnitude * 0.24f * jumpPowerUpValue;
            jumpSpeedOrg = jumpSpeed;
            Debug.Log ("jumpPowerUpValue : " + jumpPowerUpValue + " : " + jumpSpeedOrg);
        }

        //velocityをゼロにすることで、ジャンプを静止
        rgbd.velocity = Vector3.zero;
        // The body stays frozen until FirstJump releases it 0.1 s later.
        rgbd.isKinematic = true;

        StartCoroutine( FirstJump());
    }

    IEnumerator RemoveJumpUpResultText(){
        yield return new WaitForSeconds (0.5f);
        jumpUpResultText.text = string.Empty;
    }

    /// <summary>
    /// Uses a third of the stored angle. For hop 1, speed = base × (1.2 − |15 − a|/150). Example:
    /// angle 60 gives a = 20, factor about 1.167, so a base of 4.8 becomes about 5.6. For hop 2 the
    /// factor starts from 1.1.
    /// </summary>
    IEnumerator FirstJump(){
        yield return new WaitForSeconds (0.1f);
        float firstDirectionPower = directionPower / 3f;

        //静止状態解除
        rgbd.isKinematic = false;
        rgbd.gravityScale = jumpGravityScale;

        // モーション
        if(jumpCount == 1){
            _unsetAnimator ("run");
            _setAnimator ("firstJump");
        }else if(jumpCount == 2){
            _unsetAnimator ("firstJumpEnd");
            _setAnimator ("secondJump");
        }else if(jumpCount == 3){
            _unsetAnimator ("secondJumpEnd");
            _setAnimator ("thirdJump");
        }

        // ジャンプすると距離にペナルティがあります
        if(jumpCount == 1){
            jumpSpeed = jumpSpeedOrg * (1.2f - System.Math.Abs (15 - firstDirectionPower) / 150f);
        }else if(jumpCount == 2){
            jumpSpeed = jumpSpeedOrg * (1.1f - System.Math.Abs (15 - firstDirectionPower) / 150f);
        }else if(jumpCount == 3){
            Debug.Log ("ERROR###################");
        }
        
        Debug.Log ("jump #######" + jumpCount + " : power : " + jumpSpeed + " : direction : " + firstDirectionPower);

        // The 20-degree minimum is applied after the speed, so the penalty uses the unclamped
        // angle.
        if(firstDirectionPower < 20f){
            firstDirectionPower = 20f;
        }
        Vector2 v;
        // Splits the speed into x and y along the angle. At 20 degrees, a speed of 5.6 gives about
        // 5.26 across and 1.92 up.
        v.x = Mathf.Cos (Mathf.Deg2Rad * firstDirectionPower) * jumpSpeed;
        v.y = Mathf.Sin (Mathf.Deg2Rad * firstDirectionPower) * jumpSpeed;
        rgbd.velocity = v;
        StartCoroutine (JumpStart ());
    }
    /// <summary>
    /// Third hop, reached from JudgeJumpTiming when jumpCount is 2. It uses the full stored angle
    /// with factor 1.3 − |45 − angle|/150 and a minimum of 25 degrees. Example: angle 60 with base
    /// 4.8 gives 1.2 × 4.8 = 5.76.
    /// </summary>
    public void JumpLast(){
        Debug.Log ("jumpCount ++ 3");
        jumpCount++;
        gameStatus = GameStatus.jumping;

        //静止状態解除
        rgbd.isKinematic = false;
        rgbd.gravityScale = jumpGravityScale;
        // モーション
        if(jumpCount == 1){
            _unsetAnimator ("run");
            _setAnimator ("firstJump");
        }else if(jumpCount == 2){
            _unsetAnimator ("firstJumpEnd");
            _setAnimator ("secondJump");
        }else if(jumpCount == 3){
            _unsetAnimator ("secondJumpEnd");
            _setAnimator ("thirdJump");
        }
        StartCoroutine( JumpStart());
        // ジャンプタイミングのズレは、ジャンプの飛距離にペナルティ
        if(jumpCount == 1){
            Debug.Log ("ERROR###################");
        }else if(jumpCount == 2){
            Debug.Log ("ERROR###################");
        }else if(jumpCount == 3){
            jumpSpeed = jumpSpeedOrg * (1.3f - System.Math.Abs (45 - directionPower) / 150f);
        }
        Debug.Log ("last jump #######" + jumpCount + " : power : " + jumpSpeed + " : direction : " +  directionPower + " : status : " + gameStatus);
        // The clamp overwrites directionPower itself, so a later PlayerJump call is needed to
        // change it.
        if(directionPower < 25f){
            directionPower = 25f;
        }

        Vector2 v;
        v.x = Mathf.Cos (Mathf.Deg2Rad * directionPower) * jumpSpeed;
        v.y = Mathf.Sin (Mathf.Deg2Rad * directionPower) * jumpSpeed;
        rgbd.velocity = v;
    }
    /// <summary>
    /// Waits zero seconds and does nothing more.
    /// </summary>
    IEnumerator JumpStart(){
        yield return new WaitForSeconds (0.0f);
    }

    /// <summary>
    /// Resets only the hop counter, leaving jumpTapCount and the status as they were.
    /// </summary>
    public void FlyingPlayer(){
        jumpCount = 0;
    }

    // １回目のジャンプタイミング
    public void TrippleJumping(){
        Debug.Log("TrippleJumping");
        isTimingChance = true;
        // 知らないうちに浮いている可能性対応
        gameStatus = GameStatus.start;
        isFalling = false;
        //velocityをゼロにすることで、ジャンプを静止
        rgbd.velocity = Vector3.zero;
        rgbd.isKinematic = true;

        StartCoroutine (JudgeJumpTiming ());
    }

    /// <summary>
    /// jumpCount 1 leads to smallJump and 2 to JumpLast. Any other count leaves the body frozen and
    /// kinematic.
    /// </summary>
    IEnumerator JudgeJumpTiming(){
        yield return new WaitForSeconds (0.1f);
        isTimingChance = false;
        Debug.Log ("judge jump timing : " + jumpCount);
        if(jumpCount == 1){
            smallJump();
        }else if(jumpCount == 2){
            JumpLast();
        }
    }
    
    // ジャンプが終了したら Running 状態に
    public void JumpFinish(){
        Debug.Log("JumpFinish");
        rgbd.velocity = Vector3.zero;
        gameStatus = GameStatus.end;
        _unsetAnimator ("thirdJumpEnd");
    }

    // ジャンプタイミングに失敗した時の処理
    public void JumpFault(){
        Debug.Log("JumpFault");
        rgbd.velocity = Vector3.zero;
        gameStatus = GameStatus.flying;
        _unsetAnimator ("run");
        _setAnimator ("readyStart");
    }

    /// <summary>
    /// Restores gravity scale 1 after the 2.2 used in jumps. The ready status makes Update skip
    /// both branches.
    /// </summary>
    public void setDefaultPosition(){
        Debug.Log ("setDefaultPosition");
        jumpCount = 0;
        jumpTapCount = 0;
        rgbd.velocity = Vector2.zero;
        rgbd.gravityScale = 1.0f;
        transform.position = startPos;
        // 止める
        gameStatus = GameStatus.ready;
        isFalling = false;
        // もう１度地面を走っている状態になる
        if(animator.GetBool("jumping") == true){
            _unsetAnimator ("jumping");
            _setAnimator ("readyStart");
        }
    }

    /// <summary>
    /// Both helpers write a single Animator bool, so each pose change pairs one _unsetAnimator with
    /// one _setAnimator.
    /// </summary>
    void _setAnimator(string value){
        animator.SetBool (value, true);
    }
    void _unsetAnimator(string value){
        animator.SetBool (value, false);
    }
}
