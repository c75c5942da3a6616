/*
 * Tracks the runner through the states ready, start and end, showing speed on a slider while
 * running and restoring position, camera and gauge on reset. RunFirstStep moves ready to start,
 * ThrowEnd sets end and makes the body kinematic, and setDefaultPosition returns to ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class HammerPlayer : MonoBehaviour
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

    public HammerObject hammer;
    public MoveToPlayer mainCamera;
    public Image circleGuage;

    private GameObject gameController;
    private Rigidbody2D rgbd;
    private Animator animator;
    public Text playerSpeedText;
    public Slider powerSlider;
    public Button runButton;
    private Vector3 startPos;
    private Quaternion startRotate;
    public Text ThrowResultText;

    private GameStatus gameStatus;
    private System.DateTime clickStart;
    private System.DateTime clickEnd;
    private float directionPower;

    // Use this for initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        rgbd = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        startPos = transform.position;
        startRotate = transform.rotation;
        gameStatus = GameStatus.ready;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameStatus == GameStatus.start)
        {
            // The slider shows the body's speed magnitude only while the state is start.
            powerSlider.value = rgbd.velocity.magnitude;
        }
    }

    public void startAction(bool flag)
    {
        animator.SetBool("runWithStick", flag);
    }

    public void RunFirstStep()
    {
        // Only a ready player can start, so repeated calls during a run do nothing.
        if (gameStatus == GameStatus.ready)
        {
            gameStatus = GameStatus.start;
        }
    }

    // Positionをはじめの位置にセットする
    public void setDefaultPosition()
    {
        Debug.Log("setDefaultPosition");
        gameStatus = GameStatus.ready;
        circleGuage.fillAmount = 0f;
        rgbd.velocity = Vector2.zero;
        rgbd.isKinematic = false;
        // Sets the camera back as well, passing false with 50 and 12 to MoveToPlayer.
        mainCamera.JavelinThrowing(false, 50f, 12.0f);
        this.transform.position = startPos;
        this.transform.rotation = startRotate;
    }

    public void ThrowEnd()
    {
        gameStatus = GameStatus.end;
        rgbd.isKinematic = true;
    }

    private void _retryHammer()
    {
        // SendMessage calls a method named ThrowFault on the components of the GameController
        // object.
        gameController.SendMessage("ThrowFault");
    }
}
