/*
 * Moves an enemy back and forth once SetMoving(true) has been called, with the pattern chosen by
 * enemyType. Type 1 moves horizontally at a quarter of the configured speed and type 2 at full
 * speed, both between limits at 80% of the screen's world-space edges. Type 3 moves vertically
 * between y = -7 and 7. isMovingDown holds the current direction for every type. Speeds are added
 * once per frame and are not scaled by Time.deltaTime.
 */
using UnityEngine;

public class ArcheryEnemyMove : MonoBehaviour {
	
	public int enemyType;
	bool isMoving = false;
	bool isMovingDown = false;
	Rigidbody2D rgbd;
	Camera mainCamera;
	float maxLimitX;
	float minLimitX;
	float maxLimitY;
	float minLimitY;
	float moveSpeed;
	float slowMoveSpeed;

	void Start () {
		this.rgbd = gameObject.GetComponent<Rigidbody2D>();
		GameObject mainCameraObj = GameObject.Find("Main Camera");
		mainCamera = mainCameraObj.GetComponent<Camera> ();
		// The limits come from the camera's screen corners converted to world space, then scaled
		// by 0.8. For a view spanning x from -5 to 5, the limits are 4 and -4.
		maxLimitX = this.getScreenBottomRight().x * 0.8f;
		minLimitX = this.getScreenTopLeft().x * 0.8f;
		maxLimitY = this.getScreenTopLeft().y * 0.8f;
		minLimitY = this.getScreenBottomRight().y * 0.8f;
		moveSpeed = SingletonMonoBehaviour<SetPlayerStatus>.Instance.GetArcheryTargetSpeed();
		// Type 1 moves at a quarter of the shared speed. A speed of 0.2 per frame becomes 0.05.
		slowMoveSpeed = moveSpeed / 4;
	}

	void Update () {
		if(this.enemyType == 1 && this.isMoving){
			float  xPos = transform.position.x;
			// Crossing a limit only flips isMovingDown, so on the frame that reverses direction
			// the position is written back unchanged.
			if(!this.isMovingDown && xPos <= maxLimitX){
				xPos += slowMoveSpeed;
			}else if(!this.isMovingDown && xPos > maxLimitX){
				this.isMovingDown = true;
			}else if(this.isMovingDown && xPos >= minLimitX){
				xPos -= slowMoveSpeed;
			}else if(this.isMovingDown && xPos < -minLimitX){
				this.isMovingDown = false;
			}
			transform.position = new Vector2(xPos, transform.position.y);
		}else if(this.enemyType == 2 && this.isMoving){
			var  xPos = transform.position.x;
			if(!this.isMovingDown && xPos <= maxLimitX){
				xPos += moveSpeed;
			}else if(!this.isMovingDown && xPos > maxLimitX){
				this.isMovingDown = true;
			}else if(this.isMovingDown && xPos >= minLimitX){
				xPos -= moveSpeed;
			}else if(this.isMovingDown && xPos < -minLimitX){
				this.isMovingDown = false;
			}
			transform.position = new Vector2(xPos, transform.position.y);
		}else if(this.enemyType == 3 && this.isMoving){
			var  yPos = transform.position.y;
			if(!this.isMovingDown && yPos <= 7){
				yPos += moveSpeed;
			}else if(!this.isMovingDown && yPos > 7){
				this.isMovingDown = true;
			}else if(this.isMovingDown && yPos >= -7){
				yPos -= moveSpeed;
			}else if(this.isMovingDown && yPos < -7){
				this.isMovingDown = false;
			}
			transform.position = new Vector2(transform.position.x, yPos);
		}
		return;
	}
		
	public void SetEnemyType(int type){
		this.enemyType = type;
	}

	/// <summary>
	/// Needs Start to have run first, because rgbd is assigned there. Turning motion off also stops
	/// the Rigidbody2D from simulating; turning it on leaves simulated as it is.
	/// </summary>
	public void SetMoving(bool flag){
		this.isMoving = flag;
		Debug.Log ("set moving" + flag);
		if (!this.isMoving) {
			this.rgbd.simulated = false;
		}
	}

	void OnTriggerEnter2D (Collider2D other){
		if (other.tag != "Player" ) {
			return;
		}
	}

	/// <summary>
	/// Converts screen origin (0,0) to world space and negates y with Scale(1,-1,1).
	/// </summary>
	private Vector3 getScreenTopLeft(){
		Vector3 screenTopLeft = mainCamera.ScreenToWorldPoint (Vector3.zero);
		screenTopLeft.Scale (new Vector3 (1, -1, 1));
		return screenTopLeft;
	}
		
	private Vector3 getScreenBottomRight(){
		Vector3 screenBottomRight = mainCamera.ScreenToWorldPoint (new Vector3(Screen.width,Screen.height,0));
		screenBottomRight.Scale (new Vector3 (1, -1, 1));
		return screenBottomRight;
	}
}
