/*
 * Controls the hammer object held by the runner. It records the start pose, sets fixed rotations
 * for the start and the throw, freezes the body when a throw ends and restores it afterwards.
 */
using UnityEngine;

public class HammerObject : MonoBehaviour
{
    enum GameStatus
    {
        ready,
        start,
        flying,
        throwBefore,
        throwing,
        end
    }

    private Rigidbody2D rgbd;
    private Vector3 startPos;
    private Quaternion startRotate;
    private float runTimingBasePower;
    private float runTimingPowerUpRatio;
    private float angle;
    private float rotateAngle;
    private float velocityY;
    private float maxRotateAngle;

    // Use this for initialization
    void Start()
    {
        rgbd = GetComponent<Rigidbody2D>();
        startPos = transform.position;
        startRotate = transform.rotation;
    }

    public void SetStartPosition()
    {
        transform.rotation = Quaternion.Euler(0, 0, 250);
    }

    public void ThrowHammer(float value)
    {
        // Maps value to an angle: 0 gives 90 degrees, 0.5 gives 0 and 1 gives -90.
        transform.rotation = Quaternion.Euler(0, 0, (0.5f - value) * 180);
    }

    public void FinishThrow()
    {
        // Needs a PlayerRun component on the same GameObject.
        GetComponent<PlayerRun>().SetRunningStatus(false);
        rgbd.isKinematic = true;
        rgbd.velocity = Vector3.zero;
    }

    public void setDefaultPosition()
    {
        Debug.Log("setDefaultPosition");
        rgbd.velocity = Vector2.zero;
        rgbd.isKinematic = false;
        // Gravity is turned off on reset, besides restoring the saved position and rotation.
        rgbd.gravityScale = 0;
        transform.position = startPos;
        transform.rotation = startRotate;
    }
}
