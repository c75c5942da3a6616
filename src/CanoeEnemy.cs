/*
 * A large enemy that, once StartEnemy has run, drifts at random, is pushed back inside a screen
 * region and fires bullet patterns on a timer. StartEnemy must be called first: it finds the
 * camera and player, sets the limits and hit points, and sets isStart, without which Update does
 * nothing. RandomAttack picks a pattern every attackInterval seconds and starts a delay coroutine,
 * which then places bullets from bulletPool or bulletPool2. Pattern 5 is a dash that sets
 * isDeathAttack, which pauses boundary correction and random drift for two seconds.
 * OnTriggerEnter2D subtracts damage and flashes red; once HP drops below zero it awards points,
 * shows a pooled explosion and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CanoeEnemy : MonoBehaviour {

	public GameObject explosion;

	public GenericPool bulletPool;
	private CanoeBullet bullet;
	public GenericPool bulletPool2;
	private CanoeBullet bullet2;

	private CanoePlayer player;
	private float distanceFromPlayer;
	private Camera mainCamera;

	/// <summary>
	/// Seconds between pattern picks: 7 by default, 4 on difficulty 1, 3 on difficulty 2. Even 3 s
	/// is longer than the 2 s dash.
	/// </summary>
	private float attackInterval;

	private SpriteRenderer renderer;
	private Color normalColor;
	private Color damageColor;
	/// <summary>
	/// Starts at 300, 450 or 600 by difficulty, set in StartEnemy.
	/// </summary>
	private float hitPoint;
	public Text hpText;

	private Vector2 pos;
	private Rigidbody2D rgbd;

	private Coroutine trippleCrt;
	private Coroutine fourthCrt;
	private Coroutine circleCrt;
	private Coroutine spiralCrt;
	private Coroutine doubleCircleCrt;

	private enum crtPattern{multiAttack,circleAttack,spiralAttack,doubleCircleAttack};
	private crtPattern attackPtn;

	private enum moveDirection{none,right,left};
	private moveDirection direction;

	private GameObject gameController;

	private bool isDead;
	private bool isStart;
	/// <summary>
	/// True for the two seconds of a dash. Update and MoveItem both skip their velocity changes
	/// while it is set, so the dash velocity is not overwritten.
	/// </summary>
	private bool isDeathAttack;

	//行動範囲
	private float limitTop;		//画面の上端の限界
	private float limitBottom;	//画面の下端の限界
	private float limitRight;	//画面の右端の限界
	private float limitLeft;	//画面の左端の限界

	void Start () {
		rgbd = GetComponent<Rigidbody2D>();
		attackInterval = 7f;
		if(AllGameDifinition.difficulty == 1){
			attackInterval = 4f;
		}else if(AllGameDifinition.difficulty == 2){
			attackInterval = 3f;
		}
		gameController = GameObject.FindGameObjectWithTag ("GameController");
	}

	/// <summary>
	/// Only one axis is corrected per frame, because x is checked before y. The velocity set here
	/// lasts until MoveItem replaces it on its next half-second tick.
	/// </summary>
	void Update () {
		if(!isStart){
			return;
		}
		if(isDeathAttack){
			return;
		}
		if(AllGameDifinition.isCanoePause){
			return;
		}
		float dir;
		float moveSpeed=10f;
		// Angles follow LimitMove's cos/sin convention: 0 pushes toward +x, 180 toward -x, 270
		// toward -y and 90 toward +y.
		if(this.transform.position.x < limitLeft){
			//左
			dir = 0;
			LimitMove(dir,moveSpeed);
		}else if(this.transform.position.x > limitRight){
			//右
			dir = 180;
			LimitMove(dir,moveSpeed);
		}else if(transform.position.y > limitTop){
			//上
			dir = 270;
			LimitMove(dir,moveSpeed);
		}else if(transform.position.y < limitBottom){
			//下
			dir = 90;
			LimitMove(dir,moveSpeed);
		}
	}

	/// <summary>
	/// Turns an angle in degrees and a speed into a velocity. For example, direction 90 and speed
	/// 10 give (cos 90°·10, sin 90°·10) = (0, 10).
	/// </summary>
	void LimitMove(float direction,float speed){
		Vector2 _velocity;
		_velocity.x = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
		_velocity.y = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;
		rgbd.velocity = _velocity;
	}

	/// <summary>
	/// Needs an object named "Main Camera" and one tagged "Player" whose root carries CanoePlayer.
	/// </summary>
	public void StartEnemy(){
		GameObject cameraObj = GameObject.Find("Main Camera");
		mainCamera = cameraObj.GetComponent<Camera>();

		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
		player = playerObj.transform.root.gameObject.GetComponent<CanoePlayer>();
		// For a camera centred on the origin with half-height 5: limitTop = 5, limitBottom = 5 +
		// (-5) = 0, so the enemy is kept in the upper half. The x limits are 80% of the screen
		// edges.
		limitTop = getScreenTopLeft().y;
		limitBottom = getScreenTopLeft().y+getScreenBottomRight().y;
		limitRight = getScreenBottomRight().x*0.8f;
		limitLeft = getScreenTopLeft().x*0.8f;

		renderer = GetComponent<SpriteRenderer>();
		normalColor = new Color(1f,1f,1f,1f);
		damageColor = new Color(1f,0f,0f,1f);
		hitPoint = 300f;
		if(AllGameDifinition.difficulty == 1){
			hitPoint = 450;
		}else if(AllGameDifinition.difficulty == 2){
			hitPoint = 600;
		}

		// With the same camera this is (5 - (-5)) · 0.7 = 7 units above the player.
		distanceFromPlayer = (getScreenTopLeft().y-getScreenBottomRight().y)*0.7f;
		pos.y = player.transform.position.y + distanceFromPlayer;
		// The integer Random.Range excludes its maximum, so this returns 1 or 2 with equal odds.
		if(Random.Range(1,3) == 1){
			direction = moveDirection.right;
		}else{
			direction = moveDirection.left;
		}
		// The fight opens with a double-circle volley two seconds after start, before the first
		// timed pick.
		doubleCircleCrt = StartCoroutine(DoubleCircleBullet());
		attackPtn = crtPattern.doubleCircleAttack;
		StartCoroutine(RandomAttack());
		StartCoroutine (MoveItem());
		isStart = true;
	}

	/// <summary>
	/// Every 0.5 s, unless a dash is running, replaces the velocity with a random angle from 1 to
	/// 360° and a speed from 3 to 10. This also replaces any correction made by LimitMove.
	/// </summary>
	private IEnumerator MoveItem(){
		while(true){
			yield return new WaitForSeconds (0.5f);
			if (!isDeathAttack) {
				float dir = Random.Range (1f, 360f);
				float moveSpeed = Random.Range (3f, 10f);
				Vector2 _velocity;
				_velocity.x = Mathf.Cos (Mathf.Deg2Rad * dir) * moveSpeed;
				_velocity.y = Mathf.Sin (Mathf.Deg2Rad * dir) * moveSpeed;
				transform.GetComponent<Rigidbody2D> ().velocity = _velocity;
			}
		}
	}

	//攻撃を止める
	private IEnumerator ResetAttack(){
		yield return new WaitForSeconds(attackInterval);
		switch(attackPtn){
		case crtPattern.multiAttack:
			StopCoroutine (trippleCrt);
			StopCoroutine (fourthCrt);
			break;
		case crtPattern.circleAttack:
			StopCoroutine (circleCrt);
			break;
		case crtPattern.spiralAttack:
			StopCoroutine (spiralCrt);
			break;
		case crtPattern.doubleCircleAttack:
			StopCoroutine (doubleCircleCrt);
			break;
		}
	}

	//一定時間ごとに攻撃
	private IEnumerator RandomAttack(){
		while(true){
			yield return new WaitForSeconds(attackInterval);

			// The integer range 1 to 6 yields cases 1 to 5, each with probability 1/5.
			switch(Random.Range(1,6)){
			case 1:
				trippleCrt = StartCoroutine(StartBullet());
				fourthCrt = StartCoroutine(StartBullet2());
				attackPtn = crtPattern.multiAttack;
				break;
			case 2:
				circleCrt = StartCoroutine(CircleBullet());
				attackPtn = crtPattern.circleAttack;
				break;
			case 3:
				spiralCrt = StartCoroutine(SpiralBullet());
				attackPtn = crtPattern.spiralAttack;
				break;
			case 4:
				doubleCircleCrt = StartCoroutine(DoubleCircleBullet());
				attackPtn = crtPattern.doubleCircleAttack;
				break;
			case 5:
				//プレイヤーの範囲外へ逃げてから突撃
				Debug.Log("Death attack !!!!!!");
				// The dash moves at 20 units/s against local up for 1 s. ReverseDeathAttack then
				// flips it to +20 for 1 s, and FinishDeathAttack clears the flag.
				isDeathAttack = true;
				GetComponent<Rigidbody2D> ().velocity = transform.up * -10 * 2;
				StartCoroutine (ReverseDeathAttack());
				break;
			}
		}
	}

	//逃げずに逆方向へ
	private IEnumerator ReverseDeathAttack(){
		yield return new WaitForSeconds(1f);
		GetComponent<Rigidbody2D> ().velocity = transform.up * 10 * 2;
		StartCoroutine (FinishDeathAttack());
	}

	//通常攻撃に戻す
	private IEnumerator FinishDeathAttack(){
		yield return new WaitForSeconds(1f);
		isDeathAttack = false;
	}

	//弾の攻撃前の待機
	private IEnumerator StartBullet(){
		// Aimed volleys wait 1 s; the circle, spiral and double-circle patterns wait 2 s.
		yield return new WaitForSeconds(1f);
		_bullet();
	}

	//弾の攻撃前の待機
	private IEnumerator StartBullet2(){
		yield return new WaitForSeconds(1f);
		_bullet2 ();
	}

	//サークル弾前の待機
	private IEnumerator CircleBullet(){
		yield return new WaitForSeconds(2f);
		_circleBullet ();
	}

	//スパイラル弾前の待機
	private IEnumerator SpiralBullet(){
		yield return new WaitForSeconds (2f);
		_spiralBullet ();
	}

	//ダブルサークル弾前の待機
	private IEnumerator DoubleCircleBullet(){
		yield return new WaitForSeconds (2f);
		_doubleCircleBullet ();
	}

	//３連弾
	private void _bullet(){
		// Fires three bullets at -130°, -90° and -50°, a 40° fan around straight down.
		// SetBulletDirection must come before SetSpeed, because SetSpeed converts the stored
		// direction to radians. The bullet's movement mode comes from its own enemyType, which
		// these calls do not change.
		for(int i=1;i<=3;i++){
			PoolableObject bullet = bulletPool.Place(this.transform.position);
			switch(i){
			case 1:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -130f);
				break;
			case 2:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -90f);
				break;
			case 3:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -50f);
				break;
			}
			bullet.GetComponent<CanoeEnemyBullet> ().SetSpeed(0.2f,0.2f);
		}
	}

	//４連弾
	private void _bullet2(){
		// Fires four bullets from -120° to -60° in 20° steps.
		for(int i=1;i<=4;i++){
			PoolableObject bullet = bulletPool2.Place(this.transform.position);
			switch(i){
			case 1:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -120f);
				break;
			case 2:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -100f);
				break;
			case 3:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -80f);
				break;
			case 4:
				bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, -60f);
				break;
			}
			bullet.GetComponent<CanoeEnemyBullet> ().SetSpeed(0.2f,0.2f);
		}
	}

	//サークル
	private void _circleBullet(){
		// Fires 20 bullets from -160° in 10° steps, ending at +30°.
		float dir = -160f;
		for(int i=1;i<=20;i++){
			PoolableObject bullet = bulletPool2.Place(this.transform.position);
			bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, dir);
			dir += 10;
			bullet.GetComponent<CanoeEnemyBullet> ().SetSpeed(0.1f, 0.1f);
		}
	}

	//サークル弾２
	private void _circleBullet2(){
		float dir = -160f;
		for(int i=1;i<=20;i++){
			PoolableObject bullet = bulletPool2.Place(this.transform.position);
			// Type 5 makes each bullet curl by +0.5° per frame. Its 20 bullets are spaced 15°
			// apart, from -160° to 125°.
			bullet.GetComponent<CanoeEnemyBullet> ().enemyType=5;
			bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, dir);
			dir += 15;
			bullet.GetComponent<CanoeEnemyBullet> ().SetSpeed(0.1f, 0.1f);
		}
	}

	//サークル弾逆向き
	private void _circleBulletReverse(){
		float dir = 160f;
		for(int i=1;i<=20;i++){
			PoolableObject bullet = bulletPool2.Place(this.transform.position);
			// Type 6 curls the other way. Its bullets run from 160° down to -125°.
			bullet.GetComponent<CanoeEnemyBullet> ().enemyType=6;
			bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (i, dir);
			dir -= 15;
			bullet.GetComponent<CanoeEnemyBullet> ().SetSpeed(0.1f, 0.1f);
		}
	}

	//スパイラル
	private void _spiralBullet(){
		StartCoroutine (_spiralAttack());
	}
	/// <summary>
	/// Places 50 bullets, one every 0.05 s (about 2.5 s in all). The direction rises 10° each time,
	/// from -160° to 330°.
	/// </summary>
	private IEnumerator _spiralAttack(){
		int count = 1;
		float direction = -160;
		while (count <= 50) {
			yield return new WaitForSeconds (0.05f);
			PoolableObject bullet = bulletPool2.Place (transform.position);
			bullet.GetComponent<CanoeEnemyBullet> ().SetBulletDirection (count, direction);
			direction += 10;
			bullet.GetComponent<CanoeEnemyBullet> ().SetSpeed (0.1f, 0.1f);
			count++;
		}
	}

	//ダブルサークル
	private void _doubleCircleBullet(){
		// Fires two rings half a second apart that curl in opposite directions.
		_circleBullet2 ();
		StartCoroutine(StartCircleReverse());
	}
	private IEnumerator StartCircleReverse(){
		yield return new WaitForSeconds (0.5f);
		_circleBulletReverse ();
	}

	void OnTriggerEnter2D (Collider2D other){
		// A "Finish"-tagged collider takes a flat 100 HP; a "Bullet" takes its own attack power.
		if(other.tag == "Bullet" || other.tag == "Finish"){
			if(other.tag == "Bullet"){
				CanoeBullet hitBullet = other.GetComponent<CanoeBullet> ();
				hitPoint -= hitBullet.GetAttackPower();
			}else{
				hitPoint -= 100;
			}
			// Death needs HP below zero. A result of exactly 0, or between 0 and 1, is clamped to
			// 1, so one more hit is always needed. For example, 300 HP under 100-damage hits goes
			// 200, 100, 0→1, then -99 and dies on the fourth hit.
			if(hitPoint < 0){
				gameController.SendMessage ("AddPoint", 2000);
				// The explosion comes from ObjectPool, and CanoeExplosion hands it back there
				// after its lifetime.
				GameObject explode = ObjectPool.current.GetObject(explosion);
				explode.transform.position = this.transform.position;
				explode.SetActive(true);
				gameObject.SetActive (false);
			}else{
				if(hitPoint < 1){
					hitPoint = 1;
				}
				hpText.text = ((int)hitPoint).ToString();

				renderer.color = damageColor;
				StartCoroutine(ChangeNormalColor());
			}
		}
	}

	//一定時間後元に戻す
	private IEnumerator ChangeNormalColor(){
		// Keeps the red tint for 0.1 s.
		yield return new WaitForSeconds(0.1f);
		renderer.color = normalColor;
	}

	private Vector3 getScreenTopLeft(){
		// Screen (0,0) is the bottom-left corner. With y negated, the result is the top edge only
		// when the camera is vertically centred on y = 0.
		Vector3 pos = mainCamera.ScreenToWorldPoint (Vector3.zero);
		pos.Scale( new Vector3( 1, -1, 1 ) );
		return pos;
	}
	
	private Vector3 getScreenBottomRight(){
		Vector3 pos = mainCamera.ScreenToWorldPoint ( new Vector3( Screen.width, Screen.height, 0 ) );
		pos.Scale( new Vector3( 1, -1, 1 ) );
		return pos;
	}
}
