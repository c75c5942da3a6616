/*
 * Runs a computer opponent in a 2D race, moved through GameStatus by outside calls:
 * setStartPosition raises its hand, StopHandUpAnimation starts a slow scripted walk,
 * StopStartAnimation ends it at the line, and EnemyStart starts physics running. FixedUpdate acts
 * on the shared gameStatus, startWalk and startWalkPosX fields. EnemyWin, EnemyLose or EnemyStop
 * end the race, and EnemeyRestart resets everything for another run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RunningEnemyPlayer : MonoBehaviour
{
    private Rigidbody2D enemyRgbd2D;
    private Animator animator;

    enum GameStatus
    {
        ready,
        readyStart,
        start,
        lose,
        win,
        end
    };

    GameStatus gameStatus;

    [SerializeField]
    Vector3 startPos;

    bool startWalk;
    float startWalkPosX;
    bool firstStepDone;

    /// <summary>
    /// power1 is used while speed is below 10 and power2 from then on, so acceleration tapers off;
    /// both are chosen from the difficulty in Start.
    /// </summary>
    float power1, power2;

    void Start ()
    {
        enemyRgbd2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
       
        gameStatus = GameStatus.ready;

        // This overwrites the serialized startPos with the scene position, which EnemeyRestart
        // later returns to.
        startPos = transform.position;
        startWalkPosX = transform.position.x;            // startWalk 일때 addForce 하면 쏠림.

        // Levels other than 0, 1 and 2 get the same forces as level 1.
        int level = AllGameDifinition.trainingFlag ? AllGameDifinition.singlePlayDifficulty : AllGameDifinition.difficulty;
        switch (level) 
        {
            case 0:
                power1 = 8f;
                power2 = 5f;
                break;

            case 1:
                power1 = 10f;
                power2 = 6f;
                break;

            case 2:
                power1 = 15f;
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
        // Win and lose last one physics step: velocity is zeroed and the state moves to end, where
        // no branch below acts.
        if(gameStatus == GameStatus.win || gameStatus == GameStatus.lose)
        {
            enemyRgbd2D.velocity = Vector2.zero;
            gameStatus = GameStatus.end;
            return;
        }

        if (gameStatus == GameStatus.readyStart && startWalk)
        {
            // Moves the transform directly at 0.9 units per second; at 50 physics steps per second
            // that is 0.018 per step.
            startWalkPosX += Time.deltaTime * 0.9f;
            transform.position = new Vector2(startWalkPosX, transform.position.y);
        }

        if(gameStatus == GameStatus.start)
        {
            // Swaps the animation only on the first running step; EnemeyRestart clears the flag.
            if (firstStepDone == false)
            {
                firstStepDone = true;
                _unsetAnimator("readyStart");
                _setAnimator("run");
            }

            // 기존 속력이 10 보다 작을 때는 power1, 그 외에는 power2
            if (enemyRgbd2D.velocity.magnitude >= 0 
                && enemyRgbd2D.velocity.magnitude < 10)
            {
                // For example, on level 2 a speed of 4 gets force 15, and a speed of 12 gets force
                // 9.
                enemyRgbd2D.AddForce(Vector2.right * power1);
                return;
            }

            enemyRgbd2D.AddForce(Vector2.right * power2);
        }
    }

    public void setStartPosition()
    {
        gameStatus = GameStatus.readyStart;
        animator.SetBool("handUp", true);
    }

    public void EnemyStart()
    {
        gameStatus = GameStatus.start;
    }

    public void EnemeyRestart()
    {
        gameStatus = GameStatus.ready;
        firstStepDone = false;
        // EnemyStop leaves the body kinematic, so physics must be turned back on here.
        enemyRgbd2D.isKinematic = false;

        enemyRgbd2D.velocity = Vector2.zero;
        _unsetAnimator("readyStart");

        transform.position = startPos;
        startWalkPosX = transform.position.x;
    }

    public float GetEnemySpeed()
    {
        return enemyRgbd2D.velocity.magnitude;
    }

    public void EnemyStop()
    {
        gameStatus = GameStatus.win;
        enemyRgbd2D.isKinematic = true;
        // With the body kinematic, the tween moves it 3 units right over 3 seconds, and the run
        // animation stops only once the tween finishes.
        transform.DOMove(new Vector3(transform.position.x + 3f, transform.position.y, 0f), 3f).OnComplete(() => 
            {
                _unsetAnimator("run");
            }
        );
    }

    IEnumerator StopRunningAnimation()
    {
        yield return new WaitForSeconds(1f);
        _unsetAnimator("run");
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
    void _setAnimator(string value)
    {
        animator.SetBool(value, true);
    }

    void _unsetAnimator(string value)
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
        // Sets x to -3 wherever the walk ended.
        transform.position = new Vector3(-3f, transform.position.y, 0f);
    }
}
