/*
 * Turns a mouse or touch swipe into a launch for the TrampolinePlayer found on playerObj. Update
 * uses the mouse path on every platform except Android and iPhone, and the touch path on those
 * two. Each path alternates between two phases kept in isPlaying. While it is false, the path
 * times a press-and-release and sends the swipe angle and a power value to PlayerRotateStart.
 * While it is true, a new press calls PlayerRotateEnd instead. PlayEnd sets isPlaying back to
 * false so the next swipe is read. Start must run first so that player is set.
 */
using UnityEngine;
using DG.Tweening;

public class TrampolineFlick : MonoBehaviour
{
    /// <summary>
    /// Must carry a TrampolinePlayer component; Start reads it once and every later call goes
    /// through that reference.
    /// </summary>
    public GameObject playerObj;
	private TrampolinePlayer player;

    /// <summary>
    /// Seconds added up with Time.deltaTime while isFlick is set. It divides the swipe distance,
    /// and each completed release resets it to 0.
    /// </summary>
    private float flickTime = 0;
    private bool isFlickStart = false;
    private bool isFlick = false;
    private Vector2 start;
    private Vector2 end;
    /// <summary>
    /// Holds the first touch read during the playing phase; the flick phase reads its touch into a
    /// local of the same name instead.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// False while a swipe is being read, true while a rotation is under way. Only PlayEnd clears
    /// it.
    /// </summary>
    private bool isPlaying = false;

    void Start()
    {
		player = this.playerObj.GetComponent<TrampolinePlayer>();
    }

    void Update()
    {
        // Editor and desktop builds use the mouse; only the two mobile players read Input touches.
        if (Application.platform != RuntimePlatform.Android
            && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            this._flickUpdateActionForEditor();
        }
        else
        {
            this._flickUpdateAction();
        }
    }

    public void PointerEnter()
    {
    }

    /// <summary>
    /// 演技終了
    /// </summary>
    public void PlayEnd()
    {
        // Without this call, input stays in the playing phase, and every press just calls
        // PlayerRotateEnd again.
        isPlaying = false;
    }

    /// <summary>
    /// フリック動作更新（PC）
    /// </summary>
    private void _flickUpdate()
    {
        // A mouse variant of the flick logic. It only reads a gesture once isFlick is already set,
        // and it scales power by flickTime * 1000.
        if (!this.isPlaying && this.isFlick)
        {
            this.flickTime += Time.deltaTime;
            if (!this.isFlickStart && Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.y >= 1500) {
                    return;
                }
                start = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isFlickStart = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (Input.mousePosition.y >= 1500) {
                    return;
                }
                this.isPlaying = true;
                end = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                Vector2 direction = new Vector2(end.x - start.x, end.y - start.y).normalized;
                float radian = Mathf.Atan2(direction.y, direction.x);
                float angle = radian * 180 / Mathf.PI;
                float flickPower = ((Mathf.Abs(end.x - start.x)) + (Mathf.Abs(end.y - start.y))) /
                                   (flickTime * 1000);
                this.isFlick = false;
                Debug.Log("1: " + this.end + " 2: " + this.start + " 3: " + this.flickTime);
                Debug.Log("flick power2 : " + flickPower);
                if (this.flickTime > 0)
                {
                    player.PlayerRotateStart(flickPower, angle);
                }
                this.flickTime = 0;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (this.isPlaying)
                {
                    player.PlayerRotateEnd();
                }
            }
        }
    }

    /// <summary>
    /// フリック動作更新（PC）
    /// </summary>
    private void _flickUpdateActionForEditor()
    {
        if (!this.isPlaying)
        {
            if (this.isFlick)
            {
                // Timing begins on the frame after the press, because isFlick is set only when the
                // button goes down.
                this.flickTime += Time.deltaTime;
            }

            // The press records the start point in screen pixels, with y growing upward, and
            // switches the timer on.
            if (Input.GetMouseButtonDown(0))
            {
                this.isFlick = true;
                this.start = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                this.isFlickStart = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                this.end = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // Worked example: start (100,200), end (400,600) after 0.5 s. Atan2(400,300) gives
                // about 53.13 degrees, where 0 is right and 90 is up, and the range is -180 to
                // 180. Power is (300+400)/(0.5*3000), about 0.467, so longer or quicker swipes
                // give more power.
                Vector2 direction = new Vector2(this.end.x - start.x, this.end.y - start.y).normalized;
                float radian = Mathf.Atan2(direction.y, direction.x);
                float angle = radian * 180 / Mathf.PI;
                float flickPower = ((Mathf.Abs(end.x - start.x)) + (Mathf.Abs(end.y - start.y))) /
                                   (flickTime * 3000);
                this.isFlick = false;
                Debug.Log("1: " + this.end + " 2: " + this.start + " 3: " + this.flickTime);
                Debug.Log("flick power2 : " + flickPower + " : dire : " + angle);
                // A release on the frame of the press leaves flickTime at 0. That case neither
                // starts a rotation nor leaves the flick phase.
                if (this.flickTime > 0)
                {
                    player.PlayerRotateStart(flickPower, angle);
                    this.isPlaying = true;
                }
                this.flickTime = 0;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Presses at or above y = 1500 pixels are ignored here, so they do not end the
                // rotation.
                if (Input.mousePosition.y >= 1500) {
                    return;
                }
                if (this.isPlaying)
                {
                    player.PlayerRotateEnd();
                }
            }
        }
    }

    /// <summary>
    /// フリック動作更新（端末）
    /// </summary>
    private void _flickUpdateAction()
    {
        if (!this.isPlaying)
        {
            if (this.isFlick)
            {
                this.flickTime += Time.deltaTime;
            }

            if (Input.touchCount > 0)
            {
                // Only the first touch counts. Any touch present sets isFlick, so timing starts
                // from the next frame.
                Touch touch = Input.GetTouch(0);
                this.isFlick = true;
                if (touch.phase == TouchPhase.Began)
                {
                    this.start = new Vector2(touch.position.x, touch.position.y);
                    this.isFlickStart = true;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    // This path enters the playing phase on every release, whether or not
                    // flickTime allows PlayerRotateStart below.
                    this.isPlaying = true;
                    this.end = new Vector2(touch.position.x, touch.position.y);
                    Vector2 direction = new Vector2(this.end.x - start.x, this.end.y - start.y).normalized;
                    float radian = Mathf.Atan2(direction.y, direction.x);
                    float angle = radian * 180 / Mathf.PI;
                    float flickPower = ((Mathf.Abs(end.x - start.x)) + (Mathf.Abs(end.y - start.y))) /
                                       (flickTime * 3000);
                    this.isFlick = false;
                    Debug.Log("1: " + this.end + " 2: " + this.start + " 3: " + this.flickTime);
                    Debug.Log("flick power2 : " + flickPower);
                    if (this.flickTime > 0)
                    {
                        player.PlayerRotateStart(flickPower, angle);
                    }
                    this.flickTime = 0;
                }
            }
        }
        else
        {
            // The check runs on every frame a finger is down, not just when it first touches. So
            // holding a touch below y = 1500 calls PlayerRotateEnd on each of those frames.
            if (Input.touchCount > 0)
            {
                this.touch = Input.GetTouch(0);
                if (touch.position.y >= 1500) {
                    return;
                }
                if (this.isPlaying)
                {
                    player.PlayerRotateEnd();
                }
            }
        }
    }
}
