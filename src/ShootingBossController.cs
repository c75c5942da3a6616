/*
 * One script serves two roles chosen by isBossObj: the boss body and a hit zone. Start sets up the
 * boss body with hit points by difficulty and a 20-second timer. The body wanders through
 * MoveEnemy, is pushed back when it leaves 70% of the screen bounds, and calls LoseBoss when the
 * timer runs out. A hit-zone instance tracks whether a Player-tagged collider overlaps it;
 * Shooting then either shows a hit and calls HitBoss on the root's controller or reports a miss to
 * the lock-on object. At zero hit points HitBoss stops child movement, plays the explosion and
 * reports WinBoss one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootingBossController : MonoBehaviour {

	public ShootingGameController gameController;
	public ShootingRockOnObj rockOnObj;

	private int hitPoint;
	private int bossDamage;

	public float speed;
	private float limitSpeed;
	private float remainTime;
	private int remainTimeInt;
	public GameObject HitParticle;
	public GameObject HitObj;

	public GameObject Explosion;

	public bool isBossObj;

	public Text HitResultText;
	public Text TimeRemainText;

	public Slider HpSlider;

	private Camera mainCamera;
	private Rigidbody2D rgbd;
	private float posX;
	private float posY;
	private Collider2D targetObj;
	private bool isHitting;
	private bool isBossWin;
	private bool isMoving;
	private bool isLimitMoving;
	private bool isShooting;
	private float direction;
	private float limitTop;
	private float limitBottom;
	private float limitRight;
	private float limitLeft;

	// Use this for initialization
	void Start () {

		if(isBossObj)
		{
			HitParticle.SetActive(false);
			HitObj.SetActive(false);

			rgbd = GetComponent<Rigidbody2D>();
			
			limitSpeed = speed * 2;
			isLimitMoving = false;

			GameObject mainCameraObj = GameObject.Find("Main Camera");
			mainCamera = mainCameraObj.GetComponent<Camera>();

			// Bounds are 70% of the camera's world-space edges; an edge at x = 10 gives limitRight
			// 7.
			limitTop = getScreenTopLeft().y * 0.7f;
			limitBottom = getScreenBottomRight().y * 0.7f;
			limitRight = getScreenBottomRight().x * 0.7f;
			limitLeft = getScreenTopLeft().x * 0.7f;

			bossDamage = 0;
			// Difficulty 0, 1 and 2 give 3, 4 and 5 hit points, and any other value falls back to
			// 3.
			if(AllGameDifinition.difficulty == 0)
			{
				hitPoint = 3;
			}
			else if(AllGameDifinition.difficulty == 1)
			{
				hitPoint = 4;
			}
			else if(AllGameDifinition.difficulty == 2)
			{
				hitPoint = 5;
			}
			else
			{
				hitPoint = 3;
			}
			HpSlider.maxValue = hitPoint;
			HpSlider.value = bossDamage;

			remainTime = 20f;
			remainTimeInt = 20;
			TimeRemainText.text = remainTimeInt.ToString();
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(isBossWin || hitPoint <= 0)
		{
			return;
		}
		if(isBossObj)
		{
			if(isShooting)
			{
				HitObj.transform.position = transform.position;
			}
			// limit
			if(transform.position.x < limitLeft)
			{
				// Outside a bound the boss is driven straight back at double speed (0 right, 180
				// left, 270 down, 90 up); only one bound is handled per frame, x before y.
				direction = 0;
				limitMove(direction, limitSpeed);
			}
			else if(transform.position.x > limitRight)
			{
				direction = 180;
				limitMove(direction, limitSpeed);
			}
			else if(transform.position.y > limitTop)
			{
				direction = 270;
				limitMove(direction, limitSpeed);
			}
			else if(transform.position.y < limitBottom)
			{
				direction = 90;
				limitMove(direction, limitSpeed);
			}
			else
			{
				isLimitMoving = false;
			}

			remainTime -= Time.deltaTime;
			// The cast truncates, so the count shows 0 once less than one second remains, and the
			// loss fires then, not when remainTime reaches zero.
			remainTimeInt = (int)remainTime;
			TimeRemainText.text = remainTimeInt.ToString();

			if(remainTimeInt <= 0)
			{
				isBossWin = true;
				gameController.LoseBoss();
			}
		}
	}
	
	private void limitMove(float direction, float speed)
	{
		isLimitMoving = true;
		Vector2 velocity;
        velocity.x = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
        velocity.y = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;
        rgbd.velocity = velocity;
	}

	private IEnumerator MoveEnemy()
	{
		while(true)
		{
			yield return new WaitForSeconds(.8f);
			if(!isLimitMoving && isMoving)
			{
				// Every 0.8 seconds a random heading and a speed band by difficulty are picked,
				// unless a bound push is active or movement is stopped.
				float _direction = Random.Range(1f, 360f);
				float _speed;
				if(AllGameDifinition.difficulty == 0)
				{
					_speed = Random.Range (3f, 10f);
				}
				else if(AllGameDifinition.difficulty == 1)
				{
					_speed = Random.Range (4f, 11f);
				}
				else if(AllGameDifinition.difficulty == 2)
				{
					_speed = Random.Range (6f, 13f);
				}
				else
				{
					_speed = Random.Range (6f, 13f);
				}
				
				Vector2 velocity;
				velocity.x = Mathf.Cos(Mathf.Deg2Rad * _direction) * _speed;
				velocity.y = Mathf.Sin(Mathf.Deg2Rad * _direction) * _speed;
				rgbd.velocity = velocity;
			}
		}
	}

	public void Shooting()
	{
		// もう結果が出ていてボスに撃った場合
		if(isBossWin)
		{
			return;
		}

		// 撃ってなくて当たっていたら
		if(isHitting)
		{
			// 当たったということでもう一度チェック
			if(targetObj != null)
			{
			Debug.Log("shooting hit");
				HitParticle.transform.position = transform.position;
				isShooting = true;
				HitObj.transform.position = transform.position;
				HitParticle.SetActive(true);
				HitObj.SetActive(true);
				if(gameObject.activeSelf)
				{
					StartCoroutine(ShootingOnceFinish());
				}
				// Damage goes to the controller on the root object, so the boss body holds the
				// hit-point count.
				transform.root.gameObject.GetComponent<ShootingBossController>().HitBoss();
			}
			// ボス命中
		}
		// 撃ってなくて当たっていなかったら
		else
		{
			// ミス
			Debug.Log("mis shot1");
			rockOnObj.BossHitMiss();
			HitResultText.text = "Miss";
			StartCoroutine(ShootingOnceFinish());
		}
	}

	public void HitBoss()
	{
		hitPoint --;
		bossDamage ++;
		HpSlider.value = bossDamage;
		if(hitPoint <= 0)
		{
			gameController.SetBossDiedFlag(true);
			// Clearing isMoving on each direct child makes its MoveEnemy loop stop changing
			// velocity, and the body is parked at (3000, 3000) while the explosion plays.
			foreach(Transform child in transform)
			{
				if(child.gameObject.GetComponent<ShootingBossController>())
				{
					child.gameObject.GetComponent<ShootingBossController>().SetMovingFlag(false);
				}
			}
			isMoving = false;
			// Death Anim
			Explosion.transform.position = transform.position;
			Explosion.SetActive(true);
			transform.position = new Vector2(3000, 3000);
			StartCoroutine(BossDisabled());
		}
	}

	private IEnumerator BossDisabled()
	{
		// Deactivating the object also halts its coroutines; the controller hears of the win only
		// after this one-second delay.
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
		gameController.WinBoss();
	}

	public void BossDie()
	{
		StopCoroutine(ShootingOnceFinish());
	}

	private IEnumerator ShootingOnceFinish()
	{
		yield return new WaitForSeconds(1f);
		HitResultText.text = string.Empty;
		isShooting = false;
		HitParticle.SetActive(false);
		HitObj.SetActive(false);
	}

	public void SetMovingFlag(bool flag)
	{
		isMoving = flag;
		if(isMoving)
		{
			StartCoroutine(MoveEnemy());
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(isBossObj)
		{
			return;
		}
		Debug.Log("enter" + other.tag);
		// Any collider is stored here, but only a Player-tagged one sets isHitting, and Shooting
		// needs both to count a hit.
		targetObj = other;
	}
	void OnTriggerStay2D(Collider2D other)
	{
		if(isBossObj)
		{
			return;
		}
		if(other.tag != "Player")
		{
			return;
		}
		isHitting = true;

	}
	void OnTriggerExit2D(Collider2D other)
	{
		if(isBossObj)
		{
			return;
		}
		if(other.tag != "Player")
		{
			return;
		}
		Debug.Log("exit");
		if(isHitting)
		{
			isHitting = false;
		}
		targetObj = null;
	}
	private Vector3 getScreenTopLeft()
    {
        Vector3 topLeft = mainCamera.ScreenToWorldPoint(Vector3.zero);
        topLeft.Scale(new Vector3(1, -1, 1));
        return topLeft;
    }

    private Vector3 getScreenBottomRight()
    {
        Vector3 bottomRight = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        bottomRight.Scale(new Vector3(1, -1, 1));
        return bottomRight;
    }
}
