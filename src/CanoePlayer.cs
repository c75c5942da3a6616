/*
 * The player canoe. Start reads the sound volume and power level from PlayerPrefs, sets hit points
 * and reports them to the game controller. The canoe stays in ready status until RunFirstStep
 * applies the chosen game item, starts the paddle and enables firing. FixedUpdate moves it with
 * arrow keys on desktop or tilt on mobile, clamped to the camera view, and can steer it toward a
 * target. A Shoot coroutine fires patterns chosen by attackType. isMuteki is one shared
 * invulnerability flag: hits, items, the laser and the shield set it, timers clear it, and damage
 * ends the game when hitPoint drops below 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class CanoePlayer : MonoBehaviour
{
    public GameObject explosionMini, explosionBig;

    public GameObject bullet;
    public GameObject bullet2;

    public AudioClip laserClip;
    private bool isSoundOn;
    private AudioSource audioSource;
    private Transform[] shotPositions1;
    private Transform[] shotPositions2;
    private int attackType;
    private float shotDelay;
    private CanoeGameController gameController;
    private Vector2 playerAcc = new Vector2();
    private Rigidbody2D rgbd;
    private float posY;
    private CanoePaddle paddle;
    public GenericPool bulletPool;
    private bool isBulletPush;
    Vector2 min;
    Vector2 max;
    private enum GameStatus { ready, start, lose, win, end }
    GameStatus gameStatus;
    private Vector3 startPos;
    private int hitPoint = 0;
    private bool isMuteki = false;
    public GameObject mutekiImage;
    private bool hasChildren = false;
    private bool isTargetAppear = false;
    private Vector2 targetPos;
    public AudioMixer mixer;
    private float seValue;
    /// <summary>
    /// Finds shot positions by child name. A missing child makes Find return null, and the
    /// .transform access then throws.
    /// </summary>
    void Awake()
    {
        shotPositions1 = new Transform[2];
        shotPositions1[0] = transform.Find("shotPosition1").transform;
        shotPositions1[1] = transform.Find("shotPosition2").transform;
        shotPositions2 = new Transform[3];
        shotPositions2[0] = transform.Find("shotPosition3").transform;
        shotPositions2[1] = transform.Find("shotPosition4").transform;
        shotPositions2[2] = transform.Find("shotPosition5").transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        gameController =
            GameObject.FindGameObjectWithTag("GameController").GetComponent<CanoeGameController>();
        audioSource = GetComponent<AudioSource>();

        // 音量取得
        seValue = PlayerPrefs.GetFloat(Constants.soundVolumeSe, 0);
        // 音量の更新
        mixer.SetFloat("SeVolume", Mathf.Lerp(-80, 10, seValue));

        gameStatus = GameStatus.ready;
        startPos = transform.position;
        posY = transform.position.y;
        attackType = 1;

        hitPoint = 3;
        int powerLevel = PlayerPrefs.GetInt(Constants.powerLevelKey, 1);
        // The cap limits the bonus to 24 / 8 = 3. For example, power level 17 adds 2, for 5 hit
        // points.
        if(powerLevel > 24)
            powerLevel = 24;
        hitPoint += powerLevel / 8;
        gameController.AddLefePoint(hitPoint);

        shotDelay = 0.1f;
        rgbd = GetComponent<Rigidbody2D>();
        rgbd.gravityScale = 0;
        paddle = transform.Find("Paddle").GetComponent<CanoePaddle>();

        mutekiImage.SetActive(false);
        // Movement bounds are the camera's view as captured at Start.
        min = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
    }

    void Update()
    {
        if (AllGameDifinition.isCanoePause) return;
        if (gameStatus != GameStatus.start) return;
    }

    void FixedUpdate()
    {
        if (gameStatus != GameStatus.start) return;

        // Desktop players steer with arrow keys at 5 units per second, with each axis clamped
        // separately. Android and iPhone players use the accelerometer instead.
        if ((Application.platform != RuntimePlatform.Android)
            && (Application.platform != RuntimePlatform.IPhonePlayer))
        {
            if (Input.GetKey("right"))
            {
                var newX = transform.position.x + Time.deltaTime * 5f;
                newX = Mathf.Clamp(newX, min.x, max.x);
                transform.position = new Vector2(newX, transform.position.y);
            }
            if (Input.GetKey("left"))
            {
                var newX = transform.position.x - Time.deltaTime * 5f;
                newX = Mathf.Clamp(newX, min.x, max.x);
                transform.position = new Vector2(newX, transform.position.y);
            }
            if (Input.GetKey("up"))
            {
                var newY = transform.position.y + Time.deltaTime * 5f;
                newY = Mathf.Clamp(newY, min.y, max.y);
                transform.position = new Vector2(transform.position.x, newY);
            }
            if (Input.GetKey("down"))
            {
                var newY = transform.position.y - Time.deltaTime * 5f;
                newY = Mathf.Clamp(newY, min.y, max.y);
                transform.position = new Vector2(transform.position.x, newY);
            }
            // Forces z back to 0 after the 2D writes.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
        else
        {
            var newX = transform.position.x + Input.acceleration.x * 4;
            // Adding 0.5 makes a device tilted to y = −0.5 the neutral pose. The target is 4× the
            // tilt from the current position and is approached by a 5 × deltaTime fraction each
            // tick.
            var newY = transform.position.y + (Input.acceleration.y + 0.5f) * 4;
            newX = Mathf.Clamp(newX, min.x, max.x);
            newY = Mathf.Clamp(newY, min.y, max.y);
            transform.position = Vector2.Lerp(transform.position, new Vector2(newX, newY), 5 * Time.deltaTime);
        }

        // Target steering sets the velocity after the direct position edits above.
        if (isTargetAppear)
        {
            moveTargetDirection();
        }
    }

    private void moveTargetDirection()
    {
        var direction = new Vector2(targetPos.x - transform.position.x, targetPos.y - transform.position.y)
            .normalized;
        rgbd.velocity = direction * 4f;
    }

    /// <summary>
    /// Passing false also zeroes the velocity, so the canoe stops drifting toward the old target.
    /// </summary>
    public void TargetAppear(bool flag, Vector2 pos)
    {
        targetPos = pos;
        isTargetAppear = flag;
        if (!isTargetAppear)
        {
            rgbd.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Plays the laser sound and shows the beam child. The player stays invulnerable for 3 seconds.
    /// </summary>
    public void LaserBeam()
    {
        audioSource.clip = laserClip;
        audioSource.Play();

        isMuteki = true;
        transform.Find("playerLaserBeam").gameObject.SetActive(true);
        StartCoroutine(EndLaserBeam());
    }

    private IEnumerator EndLaserBeam()
    {
        yield return new WaitForSeconds(3);
        audioSource.Stop();
        // isMuteki is a single shared flag, so this also ends invulnerability from any other
        // source still running.
        isMuteki = false;
        transform.Find("playerLaserBeam").gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (isBulletPush)
        {
            Debug.Log("OnEnable");
        }
        // OnEnable runs before Start, so the first wait uses shotDelay 0. After Start the loop
        // polls every 0.1 s even while isBulletPush is false, so firing begins within one delay of
        // RunFirstStep.
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        while (true)
        {
            if (isBulletPush)
            {
                // Type 1 fires bullet from two positions, type 2 fires it from three, and type 3
                // fires bullet2 from two. Any other type fires nothing.
                if (attackType == 1)
                {
                    for (int i = 0; i < shotPositions1.Length; i++)
                    {
                        GameObject clone = ObjectPool.current.GetObject(bullet);
                        clone.transform.position = shotPositions1[i].position;
                        clone.transform.rotation = shotPositions1[i].rotation;
                        clone.SetActive(true);
                    }
                }
                else if (attackType == 2)
                {
                    for (int i = 0; i < shotPositions2.Length; i++)
                    {
                        GameObject clone = ObjectPool.current.GetObject(bullet);
                        clone.transform.position = shotPositions2[i].position;
                        clone.transform.rotation = shotPositions2[i].rotation;
                        clone.SetActive(true);
                    }
                }
                else if (attackType == 3)
                {
                    for (int i = 0; i < shotPositions1.Length; i++)
                    {
                        GameObject clone = ObjectPool.current.GetObject(bullet2);
                        clone.transform.position = shotPositions1[i].position;
                        clone.transform.rotation = shotPositions1[i].rotation;
                        clone.SetActive(true);
                    }
                }
            }

            yield return new WaitForSeconds(shotDelay);
        }
    }

    /// <summary>
    /// A one-off volley for attack types 1 and 2 only.
    /// </summary>
    void _bulletAttack()
    {
        if (attackType == 1)
        {
            for (int i = 0; i < shotPositions1.Length; i++)
            {
                GameObject clone = ObjectPool.current.GetObject(bullet);
                clone.transform.position = shotPositions1[i].position;
                clone.transform.rotation = shotPositions1[i].rotation;
                clone.SetActive(true);
            }
        }
        else if (attackType == 2)
        {
            for (int i = 0; i < shotPositions2.Length; i++)
            {
                GameObject clone = ObjectPool.current.GetObject(bullet);
                clone.transform.position = shotPositions2[i].position;
                clone.transform.rotation = shotPositions2[i].rotation;
                clone.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Game item 3 gives bullet2 with +1 power, 4 gives bullet2 with +2, 9 gives the spread shot
    /// and 10 gives helpers. hasChildren is set after SetItem(4) enables the first pair, so a later
    /// pickup enables pair 3 and 4.
    /// </summary>
    public void RunFirstStep()
    {
        if (AllGameDifinition.gameItemType == 3)
        {
            attackType = 3;
            gameController.AddBulletAttackPower(1f);
        }
        else if (AllGameDifinition.gameItemType == 4)
        {
            attackType = 3;
            gameController.AddBulletAttackPower(2f);
        }
        else if (AllGameDifinition.gameItemType == 9)
        {
            SetItem(2);
        }
        else if (AllGameDifinition.gameItemType == 10)
        {
            SetItem(4);
            hasChildren = true;
        }

        // The start status is what lets FixedUpdate move the canoe.
        gameStatus = GameStatus.start;

        paddle.GameStart();
        isBulletPush = true;
    }

    public void SetItem(int itemType)
    {
        switch (itemType)
        {
            // Case 3 gives 15 s of invulnerability followed by 3 s of blinking. Case 5 kills the
            // player outright, and case 7 enables the shield child.
            case 1:
                gameController.GetItemPoint(2000);
                break;
            case 2:
                attackType = 2;
                break;
            case 3:
                mutekiImage.SetActive(true);
                isMuteki = true;
                StartCoroutine(FadeMutekiImg());
                break;
            case 4:
                // SetItem never sets hasChildren itself, so without item 10 repeated pickups
                // re-enable helpers 1 and 2.
                if (!hasChildren)
                {
                    transform.Find("miniPlayer1").gameObject.SetActive(true);
                    transform.Find("miniPlayer2").gameObject.SetActive(true);
                }
                else {
                    transform.Find("miniPlayer3").gameObject.SetActive(true);
                    transform.Find("miniPlayer4").gameObject.SetActive(true);
                }
                break;
            case 5:
                _playerDead();
                break;
            case 6:
                attackType = 3;
                gameController.AddBulletAttackPower(1f);
                break;
            case 7:
                transform.Find("Defense").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Adds to the current hit points and reports the new total.
    /// </summary>
    public void GetHitPoint(int point)
    {
        hitPoint += point;
        gameController.GainLifePoint(hitPoint);
    }

    private IEnumerator FadeMutekiImg()
    {
        // After the 15 s wait, blinking and a 3 s timer run side by side. Blinking stops once
        // FinishMuteki clears isMuteki, and the renderer is then left visible.
        yield return new WaitForSeconds(15);

        StartCoroutine(FadeSpriteProc());
        StartCoroutine(FinishMuteki(3f));
    }

    IEnumerator FadeSpriteProc()
    {
        var renderer = mutekiImage.GetComponent<SpriteRenderer>();
        while (isMuteki)
        {
            yield return new WaitForSeconds(0.2f);
            renderer.enabled = !renderer.enabled;
        }
        renderer.enabled = true;
    }

    /// <summary>
    /// Hits count only while not invulnerable. A Spear costs 1 and an EnemyPlayer costs 2, each
    /// followed by 1 s of invulnerability. For example, at 2 hit points an EnemyPlayer hit leaves 0
    /// and kills.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isMuteki)
        {
            if (other.tag == "Spear")
            {
                Debug.Log("hit Spear : " + other.gameObject.name);
                isMuteki = true;
                hitPoint--;
                gameController.GainLifePoint(hitPoint);
                StartCoroutine(FinishMuteki(1f));
                if (hitPoint < 1)
                {
                    _playerDead();
                }
                else
                {
                    GameObject explosionTmp = ObjectPool.current.GetObject(explosionMini);
                    explosionTmp.transform.position = transform.position;
                    explosionTmp.SetActive(true);
                }
            }
            else if (other.tag == "EnemyPlayer")
            {
                Debug.Log("hit EnemyPlayer : " + other.gameObject.name);
                
                isMuteki = true;
                hitPoint -= 2;
                gameController.GainLifePoint(hitPoint);
                StartCoroutine(FinishMuteki(1f));
                if (hitPoint < 1)
                {
                    _playerDead();
                }
                else
                {
                    GameObject explosionTmp = ObjectPool.current.GetObject(explosionMini);
                    explosionTmp.transform.position = transform.position;
                    explosionTmp.SetActive(true);
                }
            }
        }
    }

    public void DefenseEnable(bool flag) {
        isMuteki = flag;
    }

    /// <summary>
    /// Damage ignores isMuteki and does not set it. Its FinishMuteki still clears the flag after 1
    /// second.
    /// </summary>
    public void Damage(int damage) {
        Debug.Log("player damage : " + damage);
        hitPoint -= damage;
        gameController.GainLifePoint(hitPoint);
        StartCoroutine(FinishMuteki(1f));
        if (hitPoint < 1)
        {
            _playerDead();
        }
        else
        {
            GameObject explosionTmp = ObjectPool.current.GetObject(explosionMini);
            explosionTmp.transform.position = transform.position;
            explosionTmp.SetActive(true);
        }
    }

    /// <summary>
    /// Each running timer clears the shared flag at its own time, so overlapping timers end
    /// invulnerability at the earliest one.
    /// </summary>
    IEnumerator FinishMuteki(float time = 1f)
    {
        yield return new WaitForSeconds(time);

        if (mutekiImage.activeSelf)
        {
            mutekiImage.SetActive(false);
        }
        isMuteki = false;
    }

    void _playerDead()
    {
        GameObject explosionTmp = ObjectPool.current.GetObject(explosionBig);
        explosionTmp.transform.position = transform.position;
        explosionTmp.SetActive(true);
        // Deactivating stops this object's coroutines before the controller is told the game is
        // over.
        gameObject.SetActive(false);

        gameController.GameOver();
    }

    public void SetAttackType(int type)
    {
        attackType = type;
    }

    /// <summary>
    /// This is the Rigidbody2D's vertical velocity, which this class sets only while steering
    /// toward a target.
    /// </summary>
    public float GetSpeed()
    {
        return rgbd.velocity.y;
    }

    public void FlyingAction()
    {
        transform.position = startPos;
        // Back in ready status, the canoe stays put until RunFirstStep runs again.
        gameStatus = GameStatus.ready;
    }
}
