/*
 * An enemy ship whose OnEnable sets its hit points, shot delay and shooting mode from the global
 * difficulty, its strength and its inspector flags. It then sends itself vertically with a
 * Rigidbody2D velocity. Update removes it once it falls below the screen and, for some enemyType
 * values, steers it sideways between limits derived from the camera. Player bullets and "Finish"
 * triggers lower currentHP; at zero the enemy scores through the shared game controller, explodes,
 * may drop an item and deactivates. All per-life state, including isHit and currentHP, is reset in
 * OnEnable, so the object can be disabled and enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanoeMiniEnemy : Spaceship
{
    public bool isBombAttack;
    public GameObject bombAttack;

    public bool canBullet2;
    public bool canBullet3;
    public bool canBullet4;
    /// <summary>
    /// Selects the behaviour. 2 zigzags at a fixed step, 3 dives after 5 seconds, and 4 moves up,
    /// zigzags at random steps and drops item when destroyed. Other values only travel downward.
    /// </summary>
    public int enemyType;
    /// <summary>
    /// Multiplies the difficulty's hp: 2 gives ×10, 3 gives ×30 and 4 gives ×50. Any other value
    /// leaves it unchanged.
    /// </summary>
    public int strength;
    public GameObject item;
    public Vector2 startPos;
    /// <summary>
    /// Maximum hit points, rebuilt on every enable; currentHP is the value that hits reduce.
    /// </summary>
    private float hp;
    private int point;
    private float currentHP;
    /// <summary>
    /// Set on the first fatal trigger, so a second trigger arriving before deactivation cannot
    /// award points or spawn an item twice.
    /// </summary>
    private bool isHit = false;
    private Camera mainCamera;
    private moveDirection direction;
    /// <summary>
    /// Horizontal position kept apart from the transform. Update writes it back each frame while
    /// the vertical motion comes from the Rigidbody2D velocity.
    /// </summary>
    private float posX;
    private float rightLimit, leftLimit;
    private CanoeGameController gameController;
    public bool canShotNormal, canShotHard, canShotHell;
    private int difficulty;
    private GameObject enemyBullet2, enemyBullet3, enemyBullet4;
    private enum moveDirection
    {
        none,
        right,
        left
    }

    protected override void OnEnable()
    {
        enemyBullet2 = ResourceCache.Load("Canoe/shooting/EnemyBullet2");
        enemyBullet3 = ResourceCache.Load("Canoe/shooting/EnemyBullet3");
        enemyBullet4 = ResourceCache.Load("Canoe/shooting/EnemyBullet4");

        difficulty = AllGameDifinition.difficulty;
        var gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
        gameController = gameControllerObj.GetComponent<CanoeGameController>();
        isHit = false;

        canShoot = false;
        // Difficulties 1 to 3 pick hp and shot delay, and any other value falls back to the normal
        // settings. For example, difficulty 2 with strength 3 gives hp 2 × 30 = 60.
        if (difficulty == 1)
        {
            hp = 1f;
            point = 50;
            SetShotDelay(1.2f);
            canShoot = canShotNormal;
        }
        else if (difficulty == 2)
        {
            hp = 2f;
            point = 50;
            SetShotDelay(0.9f);
            canShoot = canShotHard;
        }
        else if (difficulty == 3)
        {
            hp = 3f;
            point = 50;
            SetShotDelay(0.5f);
            canShoot = canShotHell;
        }
        else
        {
            hp = 1f;
            point = 50;
            SetShotDelay(1.2f);
            canShoot = canShotNormal;
        }
        // Any special bullet flag turns canShoot off, leaving firing to the coroutines started at
        // the end of OnEnable.
        if (canBullet2 || canBullet3 || canBullet4)
        {
            canShoot = false;
        }

        switch (strength)
        {
            case 1:
                break;
            case 2:
                hp *= 10;
                break;
            case 3:
                hp *= 30;
                break;
            case 4:
                hp *= 50;
                break;
            default:
                break;
        }

        // Called after the shot delay and canShoot are settled, so the base class sees the final
        // values.
        base.OnEnable();
        transform.localPosition = startPos;
        posX = startPos.x;
        var mainCameraObj = GameObject.Find("Main Camera");
        mainCamera = mainCameraObj.GetComponent<Camera>();
        // The limits are 60% of the screen edges in world units, so mainCamera must be assigned
        // first. For example, a right edge at x = 5 gives rightLimit 3.
        rightLimit = getScreenBottomRight().x * 0.6f;
        leftLimit = getScreenTopLeft().x * 0.6f;
        direction = moveDirection.right;

        if (enemyType == 3)
        {
            StartCoroutine(DeathAttack());
        }

        // Copied only after the strength multiplier, so a fresh life starts at full strength.
        currentHP = hp;

        if (enemyType == 4)
        {
            // Type 4 travels along its up axis and every other type travels the opposite way.
            GetComponent<Rigidbody2D>().velocity = transform.up * 1 * speed;
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = transform.up * -1 * speed;
        }

        // Bullet patterns start only if the emitter's start flag is already true at enable time.
        // Only the first matching flag in this chain takes effect.
        if (GameObject.Find("Emitter").GetComponent<CanoeEmitter>().getStartFlag())
        {
            if (isBombAttack)
            {
                Debug.Log(gameObject.name);
            }
            else if (canBullet2)
            {
                StartCoroutine(StartBullet2());
            }
            else if (canBullet3)
            {
                StartCoroutine(StartBullet3());
            }
            else if (canBullet4)
            {
                StartCoroutine(StartBullet4());
            }
        }
    }

    /// <summary>
    /// Fires one bullet from every shot position, then waits shotDelay. The loop ends when the
    /// GameObject is deactivated, which stops its coroutines.
    /// </summary>
    private IEnumerator StartBullet2()
    {
        while (true)
        {
            for (int i = 0; i < shotPositions.Length; i++)
            {
                GameObject clone = ObjectPool.current.GetObject(enemyBullet2);
                clone.transform.position = shotPositions[i].position;
                clone.transform.rotation = shotPositions[i].rotation;
                clone.SetActive(true);
            }

            yield return new WaitForSeconds(shotDelay);
        }
    }

    private IEnumerator StartBullet3()
    {
        while (true)
        {
            for (int i = 0; i < shotPositions.Length; i++)
            {
                GameObject clone = ObjectPool.current.GetObject(enemyBullet3);
                clone.transform.position = shotPositions[i].position;
                clone.transform.rotation = shotPositions[i].rotation;
                clone.SetActive(true);
            }

            yield return new WaitForSeconds(shotDelay);
        }
    }

    /// <summary>
    /// Fires a single delayed bullet, parented to the enemy so it moves with it.
    /// </summary>
    private IEnumerator StartBullet4()
    {
        yield return new WaitForSeconds(1f);

        GameObject clone = ObjectPool.current.GetObject(enemyBullet4);
        clone.transform.position = transform.position;
        clone.transform.parent = transform;
        clone.SetActive(true);
    }

    void Update()
    {
        if (AllGameDifinition.isCanoePause) return;

        // The flipped y of the top-right corner equals the bottom edge only when the camera is
        // centred at y = 0.
        if (transform.position.y < getScreenBottomRight().y)
        {
            gameObject.SetActive(false);
            return;
        }

        if (enemyType == 2)
        {
            // Steps 0.1 per frame until the limit is reached, then spends one frame reversing. For
            // example, with rightLimit 3, posX goes 2.95 → 3.05 and the next frame turns left.
            if ((direction == moveDirection.right) && (posX < rightLimit))
                posX += 0.1f;
            else if ((direction == moveDirection.right) && (posX >= rightLimit))
                direction = moveDirection.left;
            else if ((direction == moveDirection.left) && (posX > leftLimit))
                posX -= 0.1f;
            else if ((direction == moveDirection.left) && (posX <= leftLimit))
                direction = moveDirection.right;

            transform.position = new Vector2(posX, transform.position.y);
        }
        else if (enemyType == 4)
        {
            // Same zigzag as type 2, but each step is random between 0.05 and 0.2, so the position
            // can overshoot a limit by up to one step.
            if ((direction == moveDirection.right) && (posX < rightLimit))
                posX += Random.Range(0.05f, 0.2f);
            else if ((direction == moveDirection.right) && (posX >= rightLimit))
                direction = moveDirection.left;
            else if ((direction == moveDirection.left) && (posX > leftLimit))
                posX -= Random.Range(0.05f, 0.2f);
            else if ((direction == moveDirection.left) && (posX <= leftLimit))
                direction = moveDirection.right;

            transform.position = new Vector2(posX, transform.position.y);
        }
    }

    private IEnumerator StartBombAttack()
    {
        while (true)
        {
            Instantiate(bombAttack, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(15);
        }
    }

    private IEnumerator DeathAttack()
    {
        // After 5 seconds the velocity becomes ten times the normal downward speed.
        yield return new WaitForSeconds(5);
        GetComponent<Rigidbody2D>().velocity = transform.up * -10 * speed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only player bullets and "Finish" objects matter, and a destroyed enemy ignores
        // everything.
        if ((other.tag != "Bullet") && (other.tag != "Finish")) return;
        if (isHit) return;

        // A "Finish" contact destroys the enemy at once, whatever its remaining hp.
        if (other.tag == "Finish")
        {
            isHit = true;
            gameController.AddPoint(point);
            Explode();
            if (enemyType == 4)
                Instantiate(item, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
        else
        {
            CanoeBullet bullet = other.GetComponent<CanoeBullet>();
            // The bullet's power is subtracted and the bullet goes back to the pool. For example,
            // hp 3 with power 1 takes three hits.
            currentHP -= bullet.GetAttackPower();
            ObjectPool.current.PoolObject(other.gameObject);
            if (currentHP <= 0)
            {
                isHit = true;
                gameController.AddPoint(point);
                Explode();
                if (enemyType == 4)
                    Instantiate(item, transform.position, Quaternion.identity);
                gameObject.SetActive(false);
            }
            else
            {
                // Surviving hits only play the damage animation.
                animator.SetTrigger("Damage");
            }
        }
    }

    /// <summary>
    /// Maps screen origin (0,0) to the world and negates y, giving the top-left corner when the
    /// camera is centred at y = 0.
    /// </summary>
    Vector3 getScreenTopLeft()
    {
        //カメラで見た時の左上の座標を取得
        Vector3 leftUp = mainCamera.ScreenToWorldPoint(Vector3.zero);
        //Y（layerが2Dか3Dで設定をyかzか変える）を反転させる
        leftUp.Scale(new Vector3(1, -1, 1));
        return leftUp;
    }

    Vector3 getScreenBottomRight()
    {
        //カメラで見た時の右下の座標を取得
        Vector3 rightDown = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        //Y（layerが2Dか3Dで設定をyかzか変える）を反転させる
        rightDown.Scale(new Vector3(1, -1, 1));
        return rightDown;
    }
}
