/*
 * Controls the trampoline jumper's spin and landing score. PlayerRotateStart or ActionDown sets
 * isAct and a spin power. While isAct holds, FixedUpdate overwrites the body's angular velocity
 * with rotationPower on every physics step; PlayerRotateEnd or ActionUp clears it. Each
 * FixedUpdate also runs _judgeRotationPosition, which counts full turns. StopPlayer grades the
 * final tilt into a tier, sends tier and turn count to gameController.FinishAction, resets the
 * state and launches the body upward again. Simulation of the body and of child parts top, right,
 * left and bottom is always toggled together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrampolinePlayer : MonoBehaviour
{

    public TrampolineFlick flick;
    public TrampolineGameController gameController;

    Rigidbody2D rgbd;

    /// <summary>
    /// Starts at Constants.trampolineJumpPower and is replaced by SetTrampolinePlayerStatus.
    /// StopPlayer adds it to the upward launch force.
    /// </summary>
    float jumpPower;
    /// <summary>
    /// Bound for grading the tilt in StopPlayer. It is set only by SetTrampolinePlayerStatus; while
    /// it is still 0, the first band is empty and every landing gets tier 4.
    /// </summary>
    float successLimitRotation;

    /// <summary>
    /// Public copy of the body's angular velocity, refreshed every frame in Update.
    /// </summary>
    public float angularVelocity;

    private enum ButtonPos
    {
        none = 0,
        right = 1, rightLeft = 2, rightLeftRight = 3, rightLeftRightLeft = 4, rightLeftRightLeftRight = 5,
        rightbottom = 6, rightBottomLeft = 7, rightBottomLeftUp = 8, rightBottomLeftUpRight = 9,
        rightUp = 10, rightUpLeft = 11, rightRight = 12,
        left = 13, leftRight = 14, leftRightLeft = 15, leftRightLeftRight = 16, leftRightLeftRightLeft = 17,
        leftbottom = 18, leftBottomRight = 19, leftBottomRightUp = 20, leftBottomRightUpLeft = 21,
        leftLeft = 22, leftUp = 23, leftUpRight = 24,
        up = 25, upUp = 26, bottom = 27, bottomRight = 28, bottomRightBottom = 29,
        bottomLeft = 30, bottomLeftBottom = 31, bottomUp = 32, bottomUpBottom = 33, bottomUpBottomLeft = 34,
        bottomUpBottomLeftRight = 35, bottomUpBottomRight = 36, bottomUpBottomRightLeft = 37,
        bottomUpBottomUp = 38, bottomUpBottomUpBottom = 39, bottomBottom = 40,
        upRight = 41, upRightBottom = 42, upRightBottomLeft = 43, upRightBottomLeftUp = 44,
        upLeft = 45, upLeftBottom = 46, upLeftBottomRight = 47, upLeftBottomRightUp = 48,

    }

    private ButtonPos buttonPos = ButtonPos.none;

    private int currentChallengeType;

    //回転終了時のコルーチン
    private Coroutine rightEndCrt;
    private Coroutine leftEndCrt;
    private Coroutine UpEndCrt;
    private Coroutine BottomEndCrt;

    private enum playerMoveStatus {
        none, rolling, doubleRolling, trippleRolling, hineri
    }
    private playerMoveStatus moveStatus = playerMoveStatus.none;

    private float rotationY;
    private float rotationZ;

    private float hineriRotateY;
    private float hineriRotateZ;

    int actionType;
    int sccessActionType;

    bool isAct;
    bool isAction;
    bool isHineri;
    bool isGameEnd;

    /// <summary>
    /// Ten consecutive 30° sectors of the z angle, from 30° up to 330°, used by
    /// _judgeRotationPosition to confirm a turn was swept in order.
    /// </summary>
    private enum rotationPos
    {
        none = 0,
        one = 1,
        two = 2,
        three = 3,
        four = 4,
        five = 5,
        six = 6,
        seven = 7,
        eight = 8,
        nine = 9,
        ten = 10
    }

    private rotationPos playerRotationPos;

    private bool isSpecialMode = false;

    public Sprite UpperImg;
    public Sprite NormalImg;

    public float rotationPower;
    /// <summary>
    /// Base spin power captured in Start. PlayerRotateStart always multiplies from this value, so
    /// repeated spins don't compound, and ActionDown restores it.
    /// </summary>
    float rotationPowerOrg;

    private bool isActing;
    /// <summary>
    /// Full turns counted since the last StopPlayer, which reports and then zeroes it.
    /// </summary>
    private int rotationCount = 0;
    private float powerUpValue;

    bool isPause;

    // Use this for initialization
    void Start()
    {
        rgbd = GetComponent<Rigidbody2D>();
        rotationPowerOrg = rotationPower;
        playerRotationPos = rotationPos.none;
        isAction = false;
        actionType = 99;
        sccessActionType = 99;
        jumpPower = Constants.trampolineJumpPower;
    }

    void Update() {
        angularVelocity = rgbd.angularVelocity;
    }

    void FixedUpdate()
    {
        // While paused, nothing below runs, so neither the forced spin nor turn counting advances.
        if (isPause) return;

        float velo = rgbd.angularVelocity;
        float rotationZ = Mathf.Abs(transform.rotation.z);

        if (isAct)
        {
            // The hineri mode bypasses physics and rotates the transform directly, adding 5° about
            // z per physics step.
            if (moveStatus == playerMoveStatus.hineri)
            {
                hineriRotateZ += 5;
                transform.rotation = Quaternion.Euler(0.0f, hineriRotateY, hineriRotateZ);
            }
            else
            {
                // Written on every step, so the spin stays at rotationPower for as long as isAct
                // is set.
                rgbd.angularVelocity = rotationPower;
            }
        }
        else
        {
            if (moveStatus != playerMoveStatus.hineri)
            {
                if (rotationZ <= 140)
                {
                    rgbd.angularVelocity = 0.0f - velo;
                }
            }
        }

        if (rgbd.velocity.y < 3)
        {
            rgbd.gravityScale = -2.5f;
        }

        _judgeRotationPosition();
    }

    public void EndGame() {
        isGameEnd = true;
    }

    /// <summary>
    /// Freezes the animator and all five bodies; unpausing restores animator speed 1 and
    /// simulation.
    /// </summary>
    public void SetPauseFlag(bool flag) {
        isPause = flag;

        if (isPause) {
            GetComponent<Animator>().speed = 0.0f;
            rgbd.simulated = false;
            transform.Find("top").GetComponent<Rigidbody2D>().simulated = false;
            transform.Find("right").GetComponent<Rigidbody2D>().simulated = false;
            transform.Find("left").GetComponent<Rigidbody2D>().simulated = false;
            transform.Find("bottom").GetComponent<Rigidbody2D>().simulated = false;

        }
        else {
            GetComponent<Animator>().speed = 1.0f;
            rgbd.simulated = true;
            transform.Find("top").GetComponent<Rigidbody2D>().simulated = true;
            transform.Find("right").GetComponent<Rigidbody2D>().simulated = true;
            transform.Find("left").GetComponent<Rigidbody2D>().simulated = true;
            transform.Find("bottom").GetComponent<Rigidbody2D>().simulated = true;

        }
    }

    /// <summary>
    /// Example: a base jump power of 1000 with item type 8 becomes 1150, and with type 7 becomes
    /// 1050. Types 5 and 6 scale the landing bound the same way. gameItemType holds one value, so
    /// at most one of the two boosts applies. The body and its four child parts are then
    /// re-enabled.
    /// </summary>
    public void SetTrampolinePlayerStatus() {

        jumpPower = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetTrampolineJumpPower();
        successLimitRotation = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetTrampolineSuccessLimitRotation();

        if (AllGameDifinition.gameItemType == 7) {
            jumpPower = jumpPower * 1.05f;
        }
        else if (AllGameDifinition.gameItemType == 8) {
            jumpPower = jumpPower * 1.15f;
        }

        if (AllGameDifinition.gameItemType == 5) {
            successLimitRotation = successLimitRotation * 1.05f;
        }
        else if (AllGameDifinition.gameItemType == 6) {
            successLimitRotation = successLimitRotation * 1.15f;
        }

        Debug.Log("jump power : " + jumpPower);
        Debug.Log("successLimitRotation : " + successLimitRotation);

        rgbd.simulated = true;
        transform.Find("top").GetComponent<Rigidbody2D>().simulated = true;
        transform.Find("right").GetComponent<Rigidbody2D>().simulated = true;
        transform.Find("left").GetComponent<Rigidbody2D>().simulated = true;
        transform.Find("bottom").GetComponent<Rigidbody2D>().simulated = true;

    }

    /// <summary>
    /// The angle must move upward through the sectors in order: 35, 65, 95 and so on up to 305
    /// reaches ten. Skipping a sector (for example 35 then 95 in one step) or moving backward
    /// resets to none. Angles in [0, 30) or [330, 360) leave the state unchanged.
    /// </summary>
    void _judgeRotationPosition()
    {
        float angle = transform.rotation.eulerAngles.z;

        if (angle >= 30 && angle < 60)
        {
            if (playerRotationPos == rotationPos.none || playerRotationPos == rotationPos.one)
            {
                playerRotationPos = rotationPos.one;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 60 && angle < 90)
        {
            if (playerRotationPos == rotationPos.one || playerRotationPos == rotationPos.two)
            {
                playerRotationPos = rotationPos.two;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 90 && angle < 120)
        {
            if (playerRotationPos == rotationPos.two || playerRotationPos == rotationPos.three)
            {
                playerRotationPos = rotationPos.three;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 120 && angle < 150)
        {
            if (playerRotationPos == rotationPos.three || playerRotationPos == rotationPos.four)
            {
                playerRotationPos = rotationPos.four;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 150 && angle < 180)
        {
            if (playerRotationPos == rotationPos.four || playerRotationPos == rotationPos.five)
            {
                playerRotationPos = rotationPos.five;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 180 && angle < 210)
        {
            if (playerRotationPos == rotationPos.five || playerRotationPos == rotationPos.six)
            {
                playerRotationPos = rotationPos.six;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 210 && angle < 240)
        {
            if (playerRotationPos == rotationPos.six || playerRotationPos == rotationPos.seven)
            {
                playerRotationPos = rotationPos.seven;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 240 && angle < 270)
        {
            if (playerRotationPos == rotationPos.seven || playerRotationPos == rotationPos.eight)
            {
                playerRotationPos = rotationPos.eight;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 270 && angle < 300)
        {
            if (playerRotationPos == rotationPos.eight || playerRotationPos == rotationPos.nine)
            {
                playerRotationPos = rotationPos.nine;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
        else if (angle >= 300 && angle < 330)
        {
            // The count rises only on the nine-to-ten transition, so lingering in the last sector
            // still counts one turn.
            if (playerRotationPos == rotationPos.nine || playerRotationPos == rotationPos.ten)
            {
                if (playerRotationPos == rotationPos.nine) {
                    rotationCount++;
                }
                playerRotationPos = rotationPos.ten;
            }
            else
            {
                playerRotationPos = rotationPos.none;
            }
        }
    }

    /// <summary>
    /// Ignored after EndGame. Example: power 5 at direction 45 is pattern 2, giving rotationPower =
    /// base × 5 / 1.2 plus the trampolineFall animation. At direction 140 it is pattern 3, giving
    /// base × 5 × 1.05 plus the upper animation. The four bands cover every direction, and each
    /// reports its action type to gameController.
    /// </summary>
    public void PlayerRotateStart(float power, float direction) {

        if (isGameEnd) return;

        if (direction > -45.0f && direction < 45.0f) {
            Debug.Log("pattern 1");
            rotationPower = rotationPowerOrg * power * 1.1f;
            gameController.SetActionType(1);
        }
        else if (direction >= 45.0f && direction <= 135.0f) {
            Debug.Log("pattern 2");
            this.GetComponent<Animator>().SetBool("trampolineFall", true);
            rotationPower = rotationPowerOrg * power / 1.2f;
            gameController.SetActionType(2);
        }
        else if (direction > 135.0f || direction <= -135.0f) {
            Debug.Log("pattern 3");
            this.GetComponent<Animator>().SetBool("upper", true);
            rotationPower = rotationPowerOrg * power * 1.05f;
            gameController.SetActionType(3);
        }
        else if (direction > -135.0f && direction <= -45.0f) {
            Debug.Log("pattern 4");
            rotationPower = rotationPowerOrg * power;
            // The halving comes after rotationPower is computed, so in pattern 4 it only affects
            // powerUpValue.
            power /= 2.0f;
            this.GetComponent<Animator>().SetBool("run", true);
            gameController.SetActionType(4);
        }

        powerUpValue = power;

        // Clears sector tracking so the turn count starts fresh from this spin.
        playerRotationPos = rotationPos.none;
        isAct = true;
        isActing = true;

    }

    public void PlayerRotateEnd() {

        Debug.Log("rotation end : " + isPause);

        isAct = false;
    }

    /// <summary>
    /// The actionType == 2 check sees the previous action's type, because actionType is overwritten
    /// only afterwards. Spin power goes back to the base value.
    /// </summary>
    public void ActionDown(int type)
    {
        playerRotationPos = rotationPos.none;

        if (actionType == 2)
        {
            rotationZ = rotationPower * 2;
        }

        if (type == 3) {
            GetComponent<SpriteRenderer>().sprite = UpperImg;
        }

        rotationPower = rotationPowerOrg;

        actionType = type;
        isAct = true;
        isActing = true;
    }

    public void ActionUp(int type)
    {
        if (type == 3) {
            GetComponent<SpriteRenderer>().sprite = NormalImg;
        }

        isAct = false;
    }

    public void Action()
    {
        isAction = true;
        gameController.PlayerAction(actionType);
    }

    /// <summary>
    /// Clears animator flags, grades the landing, reports it, resets rotation state, relaunches the
    /// body and may start a bonus round.
    /// </summary>
    public void StopPlayer()
    {
        GetComponent<SpriteRenderer>().sprite = NormalImg;

        if(GetComponent<Animator>().GetBool("run")) {
            GetComponent<Animator>().SetBool("run", false);
        }

        if (GetComponent<Animator>().GetBool("upper")) {
            GetComponent<Animator>().SetBool("upper", false);
        }

        if (GetComponent<Animator>().GetBool("trampolineFall")) {
            GetComponent<Animator>().SetBool("trampolineFall", false);
        }

        //ポイントの計算
        var result = transform.rotation.z;
        Debug.Log("result : " + result);

        // Index 0 is a tier from the tilt and index 1 is the turn count. With a bound of 0.4: 0.05
        // gives 1, 0.15 gives 2, 0.3 gives 3, and 0.5 gives 4; negative values are graded
        // symmetrically.
        int[] givePoint = new int[2];

        if (result > 0 - successLimitRotation && result < successLimitRotation) {
            if (result > (0 - successLimitRotation) / 2 && result < successLimitRotation / 2) {
                if (result > (0 - successLimitRotation) / 4 && result < successLimitRotation / 4) {
                    givePoint[0] = 1;
                }
                else {
                    givePoint[0] = 2;
                }
            }
            else {
                givePoint[0] = 3;
            }
        }
        else {
            givePoint[0] = 4;
        }

        givePoint[1] = rotationCount;

        gameController.FinishAction(givePoint, isSpecialMode);

        rotationCount = 0;
        rotationZ = 0.0f;

        actionType = 99;
        sccessActionType = 99;

        isAction = false;
        isAct = false;

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0);
        // Extra force grows with falling speed. A vertical speed of 15 gives (15 − 12) × 200 +
        // 1000 = 1600; a speed of 7 gives 0.
        float overSpeedBoost = (Mathf.Abs(rgbd.velocity.y) - 12) * 200 + 1000;
        rgbd.AddForce(Vector2.up * (jumpPower + overSpeedBoost));

        moveStatus = playerMoveStatus.none;

        flick.PlayEnd();

        // Random.Range with int bounds excludes the upper bound, so it yields 1 to 9 and the bonus
        // starts with a one-in-nine chance. The bonus affects only the object named player, and
        // isSpecialMode is sent with the next FinishAction.
        if (this.gameObject.name == "player") {
            if (Random.Range(1, 10) == 1) {
                transform.Find("BonusCanvas").gameObject.SetActive(true);
                isSpecialMode = true;
                this.GetComponent<Light>().enabled = true;
                StartCoroutine(RemoveBonusCanvas());
            }
            else {
                isSpecialMode = false;
                this.GetComponent<Light>().enabled = false;
            }
        }
    }

    IEnumerator RemoveBonusCanvas() {
        yield return new WaitForSeconds(2.0f);
        transform.Find("BonusCanvas").gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike StopPlayer, it reports no score and pushes the body downward with a fixed force
    /// instead of launching it.
    /// </summary>
    public void FinishGame()
    {
        isAction = false;
        isAct = false;

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0);
        moveStatus = playerMoveStatus.none;

        flick.PlayEnd();

        rgbd.AddForce(Vector2.down * 3000);
    }

    //以下コントローラー
    public void RightPushDown()
    {

    }

    public void RightPushUp()
    {

    }

    public void LeftPushDown()
    {

    }

    public void LeftPushUp()
    {

    }

    public void UpPushDown()
    {

    }

    public void UpPushUp()
    {

    }

    public void BottomPushDown()
    {

    }

    public void BottomPushUp()
    {

    }

}
