/*
 * A pooled enemy bullet. The shooter calls SetBulletDirection and then SetSpeed, and Update moves
 * the bullet each frame along a path chosen by enemyType. Types 1 and 2 fly straight, 5 and 6 curl
 * left or right, and 3, 4 and other values leave it still. It returns itself to the pool once it
 * is outside the screen rectangle measured in Init.
 */
using UnityEngine;

public class CanoeEnemyBullet : PoolableObject {
	float bulletDirection;
	float speedX;
	float speedY;
	float direction;
	float rad;
	Vector2 speed,Position;
	public int enemyType;
	private Camera mainCamera;
	private float limitRight;	//画面の右端の限界
	private float limitLeft;	//画面の左端の限界
	private float limitTop;		//画面の上端の限界
	private float limitBottom;	//画面の下端の限界

	public override void Init(){
		GameObject cameraObj = GameObject.Find("Main Camera");
		mainCamera = cameraObj.GetComponent<Camera>();
		limitRight = getScreenBottomRight().x;
		limitLeft = getScreenTopLeft().x;
		limitTop = getScreenTopLeft().y;
		limitBottom = getScreenBottomRight().y;
	}

	void Update () {
		if(AllGameDifinition.isCanoePause){
			return;
		}
		// The bounds are checked before this frame's movement.
		if(transform.position.y > limitTop || transform.position.y < limitBottom || transform.position.x < limitLeft || transform.position.x > limitRight){
			ReturnToPool();
		}
		if(enemyType == 1 || enemyType == 2){
			_Multiattack();
		}else if(enemyType == 3){
			_circleAttack();
		}else if(enemyType == 4){
			_spiralAttack();
		}else if(enemyType == 5){
			_doubleCircleAttack();
		}else if(enemyType == 6){
			_doubleCircleReverseAttack();
		}
	}

	public void DestroyObj(){
		ReturnToPool();
	}

	void _Multiattack(){
		Position = transform.position;
		// The step is per frame, not scaled by deltaTime. With speed 0.1 and direction -90°, the
		// bullet moves (0, -0.1) each frame.
		Position.x += speed.x * Mathf.Cos(rad);
		Position.y += speed.y * Mathf.Sin(rad);
		transform.position = Position;
	}

	void _circleAttack(){
	}

	void _spiralAttack(){
	}

	void _doubleCircleAttack(){
		Position = transform.position;
		Position.x += speed.x * Mathf.Cos(rad);
		Position.y += speed.y * Mathf.Sin(rad);
		transform.position = Position;
		// Turning 0.5° per frame, the bullet has turned 180° after 360 frames.
		direction += 0.5f;
		rad = direction * Mathf.Deg2Rad;
	}

	void _doubleCircleReverseAttack(){
		Position = transform.position;
		Position.x += speed.x * Mathf.Cos(rad);
		Position.y += speed.y * Mathf.Sin(rad);
		transform.position = Position;
		direction -= 0.5f;
		rad = direction * Mathf.Deg2Rad;
	}

	public void SetBulletDirection(int type,float value){
		// The first argument is stored as bulletDirection; enemyType is left unchanged.
		bulletDirection = type;
		direction = value;
	}

	public void SetSpeed(float x,float y){
		speedX = x;
		speedY = y;
		speed = new Vector2 (speedX, speedY);
		// The radians are computed from the direction already stored, so SetBulletDirection has to
		// be called first.
		rad = direction * Mathf.Deg2Rad;
	}

	private Vector3 getScreenTopLeft(){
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
