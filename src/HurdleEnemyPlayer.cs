/*
 * Runs a computer-controlled hurdle runner as a small state machine that outside callers advance:
 * setStartPosition, StopHandUpAnimation and StopStartAnimation play the hand-up, walk-in and
 * crouch steps, then EnemyStart lets FixedUpdate push it rightward with a force set by difficulty
 * and current speed. Jumps bypass physics: gravity is switched off and the body is stepped along a
 * fixed diagonal, rising until a 0.35 s coroutine flips it to falling. EnemyWin, EnemyLose or
 * EnemyStop end the run, and EnemeyRestart returns it to ready at the stored start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HurdleEnemyPlayer : MonoBehaviour
{
    Rigidbody2D enemyRgbd2D;
    Animator animator;
    private enum GameStatus
    {
        ready,
        readyStart,  //anim
        start,
        lose,
        win,
        end,
    }

    GameStatus gameStatus = GameStatus.ready;
    bool isJumping = false;
    bool isFalling = false;
    float positionX;
    float positionY;
    float groundPositionY = 0.0f;
    Vector2 beforeJump;

    Vector3 startPos;
    bool startWalk = false;
    float startWalkPosX;
    
    bool firstStepDone = false;

    float power1; //achieve high speed
    float power2; //keep strong power

    void Start()
    {
        enemyRgbd2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        gameStatus = GameStatus.ready;

        startPos = this.transform.position;
        startWalkPosX = this.transform.position.x;

        // In training mode singlePlayDifficulty is read instead of difficulty; any value other
        // than 0, 1 or 2 takes the default forces.
        int difficulty = AllGameDifinition.trainingFlag ? AllGameDifinition.singlePlayDifficulty : AllGameDifinition.difficulty;
        switch (difficulty)
        {
            case 0:
                power1 = 8f;
                power2 = 5f;
                break;
            case 1:
                power1 = 14f;
                power2 = 7f;
                break;
            case 2:
                power1 = 17f;
                power2 = 9f;
                break;
            default:
                power1 = 10f;
                power2 = 6f;
                break;
        }
        
    }
    void FixedUpdate()
    {

        // The jump branches are tested first, so while airborne no thrust is added and a win or
        // loss is not handled until landing. Each step the target moves 0.16 right and 0.12 up,
        // and MoveTowards limits travel to deltaTime*80, e.g. 1.6 units at 0.02 s.
        if (isJumping && !isFalling)
        {
            enemyRgbd2D.gravityScale = 0;
            positionX = positionX + 0.16f;
            positionY = positionY + 0.12f;
            transform.position = Vector2.MoveTowards(transform.position,new Vector2(positionX,positionY),Time.deltaTime * 80);
        }
        else if (isJumping && isFalling)
        {
            enemyRgbd2D.gravityScale = 0;
            positionX = positionX + 0.16f;
            positionY = positionY - 0.12f;
            transform.position = Vector2.MoveTowards(transform.position,new Vector2(positionX,positionY),Time.deltaTime * 80);
            // groundPositionY stays 0, so the fall continues until y drops below 0.01. Restoring
            // the saved velocity lets the run resume at its pre-jump speed.
            if(transform.position.y < groundPositionY + 0.01f)
            {
                isJumping = false;
                isFalling = false;
                enemyRgbd2D.gravityScale = 1;
                enemyRgbd2D.velocity = beforeJump;
            }
        } 
        else if(gameStatus == GameStatus.win || gameStatus == GameStatus.lose)
        {
            enemyRgbd2D.velocity = Vector2.zero;
            gameStatus = GameStatus.end;
            return;
        }
        else if(gameStatus == GameStatus.readyStart && startWalk == true)
        {
            // The walk-in moves 0.9 units per second along x while keeping the current y.
            startWalkPosX += Time.deltaTime * 0.9f;
            transform.position = new Vector2(startWalkPosX, transform.position.y);
        }
        else if (gameStatus == GameStatus.start)
        {
            if(!firstStepDone)
            {
                firstStepDone = true;
                _unsetAnimator("readyStart");
                _setAnimator("run");
            }
            // Below speed 10 the larger power1 accelerates the runner, and from 10 upward power2
            // applies; at difficulty 1 that means 14 until speed 10, then 7.
            if(enemyRgbd2D.velocity.magnitude >= 0 && enemyRgbd2D.velocity.magnitude < 10)
            {
                enemyRgbd2D.AddForce (Vector2.right * power1);
            }
            else
            {
                enemyRgbd2D.AddForce (Vector2.right * power2);
            }
        }
    }

    public void setStartPosition()
    {
        gameStatus = GameStatus.readyStart;
        animator.SetBool("handUp",true);
    }

    public void EnemyStart()
    {
        gameStatus = GameStatus.start;
    }

    public void EnemyJumpStart()
    {
        // Calls during a jump are ignored. The current velocity is saved so that landing can
        // restore it.
        if(isJumping == false)
        {
            beforeJump = enemyRgbd2D.velocity;
            isJumping = true; 
            enemyRgbd2D.velocity = Vector2.zero;
            this.positionX = this.transform.position.x;
            this.positionY = this.transform.position.y;
            // The coroutine's delay sets how long the rise lasts before the descent starts.
            StartCoroutine(HighestPosition());
        }
    }

    private IEnumerator HighestPosition()
    {
        yield return new WaitForSeconds(0.35f);
        isFalling = true;
    }

    /// <summary>
    /// Undoes the kinematic setting made by EnemyStop and takes startWalkPosX from startPos, so the
    /// next walk-in begins from the original spot.
    /// </summary>
    public void EnemeyRestart()
    {
        gameStatus = GameStatus.ready;
        firstStepDone = false;
        enemyRgbd2D.isKinematic = false;
        enemyRgbd2D.velocity = Vector2.zero;
        _unsetAnimator("readyStart");
        transform.position = startPos;
        startWalkPosX = this.transform.position.x;
    }

    public float GetEnemySpeed()
    {
        return enemyRgbd2D.velocity.magnitude;
    }

     public void EnemyStop()
    {
        gameStatus = GameStatus.win;
        enemyRgbd2D.isKinematic = true;
        // The body is kinematic, so the tween alone glides it 3 units right over 3 s, and the run
        // animation is cleared only when the tween finishes.
        transform.DOMove(new Vector3(transform.position.x+3f,transform.position.y,0),3f).OnComplete(() => {
            _unsetAnimator("run");
        });
    }


    public void EnemyWin()
    {
        gameStatus = GameStatus.win;
        _unsetAnimator("run");
        _setAnimator("win");
    }

    public void EnemyLose()
    {
        gameStatus = GameStatus.lose;
        _unsetAnimator("run");
        _setAnimator("lose");
    }

    private void _setAnimator(string value)
    {
        animator.SetBool (value, true);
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
        // After the walk-in the runner is snapped to x = -3 for the crouched start.
        transform.position = new Vector3(-3f,transform.position.y,0f);
    }

    public void HurdleHit()
    {
        StartCoroutine(HurdleHitRestart());
        // Gravity is tripled for one second after a hurdle hit, and then HurdleHitRestart sets it
        // back to 1.
        enemyRgbd2D.gravityScale = 3f;
    } 

    private IEnumerator HurdleHitRestart()
    {
        yield return new WaitForSeconds(1f);
        enemyRgbd2D.gravityScale = 1f;
    }

}
