/*
 * Drives the player runner in the hurdle race through a status value, animator flags, and messages
 * to the object tagged GameController. In the intro the runner raises a hand, walks in, then
 * crouches at x = -3; one second later the ground height is recorded and the controller starts the
 * countdown. During the race a jump rises for 0.3 s, then falls under stronger gravity until it
 * reaches ground height. On landing, the velocity from before the jump is restored and the
 * controller judges a combo. Win or lose zeroes the velocity in the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HurdlePlayer : MonoBehaviour
{
    private Rigidbody2D rgbd;
    private Animator animator;

    private GameObject gameController;

    public Slider slider;

    private GameStatus gameStatus;

    Vector3 startPos;

    private bool startWalk;
    private float startWalkPosX;

    private enum GameStatus
    {
        ready,
        start,
        lose,
        win,
        end
    }

    float runPower;

    System.DateTime firstTouchTime;



    private bool isJumping;
    private bool isFalling;

    private float positionX;
    private float positionY;

    private float groundPositionY;

    private Vector2 beforeJump;

    void Start()
    {
        gameStatus = GameStatus.ready;
        gameController = GameObject.FindGameObjectWithTag("GameController");
        rgbd = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        startPos = transform.position;
        startWalkPosX = transform.position.x;
    }

    void Update()
    {
        // The Space key jumps only on platforms other than iOS and Android; on phones HurdleJump
        // has to be called from outside.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                HurdleJump();
            }
        }
        if (gameStatus == GameStatus.start)
        {
            // While racing, the slider shows the current speed as the velocity's length.
            slider.value = rgbd.velocity.magnitude;
        }
        // Win and lose are passing states: the next Update zeroes the velocity and moves to end,
        // so this happens once per result.
        if (gameStatus == GameStatus.win || gameStatus == GameStatus.lose)
        {
            rgbd.velocity = Vector2.zero;
            gameStatus = GameStatus.end;
        }
    }

    private void FixedUpdate()
    {
        // While rising, physics runs untouched until HighestPosition sets isFalling.
        if(isJumping && !isFalling)
        {
            return;
        }
        if(isJumping && isFalling)
        {
            rgbd.gravityScale = 6;
            // The landing test compares against the ground height recorded at the countdown plus
            // 0.01. Restoring beforeJump means a jump keeps the run speed, for example (5, 0)
            // before the jump is (5, 0) again after landing.
            if(transform.position.y < groundPositionY + 0.01f)
            {
                isJumping = false;
                isFalling = false;
                rgbd.gravityScale = 1;
                rgbd.velocity = beforeJump;
                gameController.SendMessage("JudgeCombo");
            }
            return;
        }
        if (startWalk)
        {
            // The walk-in moves 0.9 units per second by setting the position directly rather than
            // through the body's velocity.
            startWalkPosX += Time.deltaTime * 0.9f;
            transform.position = new Vector2(startWalkPosX, transform.position.y);
            return;
        }
    }

    public void setStartPosition()
    {
        animator.SetBool("handUp", true);
    }

    public void CountDownStart()
    {
        gameStatus = GameStatus.start;
    }

    public void RunFirstStep()
    {
        _unsetAnimator("readyStart");
        _setAnimator("run");
    }


    public void HurdleJump()
    {
        if(!isJumping)
        {
            isJumping = true;
            // The isJumping guard makes a press while airborne do nothing. The saved velocity is
            // what the landing restores.
            beforeJump = rgbd.velocity;
            rgbd.gravityScale = 3.5f;
            rgbd.AddForce(Vector2.up * 550);
            StartCoroutine(HighestPosition());
        }
    }

    private IEnumerator HighestPosition()
    {
        yield return new WaitForSeconds(.3f);
        isFalling = true;
    }

    public float GetSpeed()
    {
        return rgbd.velocity.magnitude;
    }

    public void FlyingAction()
    {
        // Returns to the position recorded in Start, resets the walk origin, and puts the status
        // back to ready.
        transform.position = startPos;
        startWalkPosX = transform.position.x;
        _unsetAnimator("readyStart");
        gameStatus = GameStatus.ready;
    }

    public void PlayerStop()
    {
        gameStatus = GameStatus.win;
        rgbd.isKinematic = true;
        // Making the body kinematic lets the tween glide 3 units right over 3 s without physics
        // interfering; the run animation is turned off when the tween ends.
        transform.DOMove(new Vector3(transform.position.x + 3, transform.position.y), 3f).OnComplete(()=> {
            _unsetAnimator("run");
        });
    }

    public void PlayerWin()
    {
        gameStatus = GameStatus.win;
        _unsetAnimator("run");
        _setAnimator("win");
        StartCoroutine(EndWinParticle());
    }

    private IEnumerator EndWinParticle()
    {
        yield return new WaitForSeconds(3);
        _unsetAnimator("win");
    }

    public void PlayerLose()
    {
        gameStatus = GameStatus.lose;
        _unsetAnimator("run");
        _setAnimator("lose");
    }

    private void _setAnimator(string value)
    {
        animator.SetBool(value, true);
    }

    private void _unsetAnimator(string value)
    {
        animator.SetBool(value, false);
    }

    public void StopHandUpAnimation()
    {
        _unsetAnimator("handUp");
        _setAnimator("startWalk");
        startWalk = true;
    }

    public void StopStartAnimation()
    {
        _unsetAnimator("startWalk");
        _setAnimator("readyStart");
        startWalk = false;
        // The ready pose always starts at x = -3, whatever distance the walk covered.
        transform.position = new Vector3(-3f, transform.position.y, 0);
        StartCoroutine(StartCountDown());
        
    }

    private IEnumerator StartCountDown()
    {
        yield return new WaitForSeconds(1);
        // Taken one second after the ready pose; FixedUpdate uses it as the landing height for
        // every jump.
        groundPositionY = transform.position.y;
        Debug.Log("ground position y : " + groundPositionY);
        gameController.SendMessage("CountDownStart");
    }

    public void HurdleHit()
    {
        // After a hurdle hit, gravity is 5 for 0.8 s, then returns to 1 and the controller is told
        // to restart.
        StartCoroutine(HurdleHitRestart());
        rgbd.gravityScale = 5;
    }

    private IEnumerator HurdleHitRestart()
    {
        yield return new WaitForSeconds(0.8f);
        rgbd.gravityScale = 1;
        gameController.SendMessage("HurdleHitRestart");
    }
}
