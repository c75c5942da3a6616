/*
 * Swings the paddle about z between 45 and 135 degrees, moving speed degrees per physics tick. It
 * stays at 135 until GameStart sets it decreasing.
 */
using UnityEngine;

public class CanoePaddle : MonoBehaviour
{
    CanoePlayer player;
    private enum PaddleRotation { none, increase, decrease }
    PaddleRotation rotation;
    private float rotateAngle;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        player = transform.parent.GetComponent<CanoePlayer>();
        rotateAngle = 135;
        rotation = PaddleRotation.none;
    }

    void FixedUpdate()
    {
        // The direction flips only once a bound has been reached or passed. For example, with
        // speed 10, the angle goes 50 → 40 and the next tick turns back.
        if ((rotation == PaddleRotation.decrease) && (rotateAngle <= 45))
            rotation = PaddleRotation.increase;
        else if ((rotation == PaddleRotation.increase) && (rotateAngle >= 135))
            rotation = PaddleRotation.decrease;

        if (rotation == PaddleRotation.decrease)
        {
            if (rotateAngle > 45)
                rotateAngle -= speed;
        }
        else if (rotation == PaddleRotation.increase)
        {
            // Using <= lets the angle pass 135 by one step, for example 130 → 140, before the flip
            // above.
            if (rotateAngle <= 135)
                rotateAngle += speed;
        }

        transform.rotation = Quaternion.Euler(0, 0, rotateAngle);
    }

    public void GameStart()
    {
        Debug.Log("paddle start");
        rotation = PaddleRotation.decrease;
    }
}
