/*
 * Pooled projectile with two modes. World bullets (isGui false) read their attack power from
 * CanoeGameController on enable and return to ObjectPool when they leave the camera bounds or
 * their lifetime ends. GUI bullets are moved by hand according to bulletType and return to
 * CanoeHowToObjectPool. OnEnable schedules Die and OnDisable cancels it, so a reused pooled object
 * does not inherit an old timer.
 */
using UnityEngine;

public class CanoeBullet : MonoBehaviour
{
	public bool isGui;
	float posX;
	float posY;
	public int bulletType;
	/// <summary>
	/// Seconds before Die is invoked after each enable.
	/// </summary>
	public float lifeTime = 2f;
	public int power = 1;
	public int speed;
	float attackPower;

	Camera mainCamera;
	float limitRight;
	float limitLeft;
	float limitTop;
	float limitBottom;

	CanoeGameController gameController;

	void Start ()
	{
		if (!isGui) {
			GameObject cameraObj = GameObject.Find( "Main Camera" );
			mainCamera = cameraObj.GetComponent<Camera>();
			limitRight = getScreenBottomRight().x;
			limitLeft = getScreenTopLeft().x;
			limitTop = getScreenTopLeft().y;
			limitBottom = getScreenBottomRight().y;
		}
	}

	void Update ()
	{
		if (!isGui) {
			// The bounds come from Start, so only world bullets check them.
			if (transform.position.y > limitTop || transform.position.y < limitBottom || transform.position.x < limitLeft || transform.position.x > limitRight) {
				Die ();
			}
		} else {
			if (bulletType == 0) {
				// Unscaled time keeps GUI bullets moving when Time.timeScale is 0; type 0 rises
				// 1500 units per second.
				posY += Time.unscaledDeltaTime * 1500;
				transform.position = new Vector2 (transform.position.x, posY);
			} else if (bulletType == 1) {
				posY += Time.unscaledDeltaTime * 1000;
				transform.position = new Vector2 (transform.position.x, posY);
			} else if (bulletType == 2) {
				// Type 2 moves diagonally, 300 right and 1800 up per second; other types are not
				// moved here.
				posX += Time.unscaledDeltaTime * 300;
				posY += Time.unscaledDeltaTime * 1800;
				transform.position = new Vector2 (posX, posY);
			}
		}
	}

	void OnEnable ()
	{
		if (isGui) {
			posX = transform.position.x;
			posY = transform.position.y;
		} else {
			GameObject gameControllerObj = GameObject.FindGameObjectWithTag ("GameController");
			gameController = gameControllerObj.GetComponent<CanoeGameController> ();
			attackPower = gameController.GetBulletAttackPower();
		}
		// Both modes also get a physics velocity along their up axis.
		GetComponent<Rigidbody2D> ().velocity = transform.up.normalized * speed;
		Invoke ("Die", lifeTime);
	}

	void OnDisable ()
	{
		CancelInvoke ("Die");
	}
	
	public void Die ()
	{
		if (!isGui) {
			// Returning to the pool instead of destroying lets OnEnable reset the bullet when it
			// is reused.
			ObjectPool.current.PoolObject (gameObject);
		} else {
			CanoeHowToObjectPool.current.PoolObject (gameObject);
		}
	}

	public float GetAttackPower()
	{
		return attackPower;
	}

	Vector3 getScreenTopLeft()
	{
		Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		// ScreenToWorldPoint of pixel (0,0) gives the bottom-left corner, and negating y mirrors
		// it to the top edge for a camera centred on y=0.
		pos.Scale(new Vector3(1, -1f, 1f));
		return pos;
	}
	
	Vector3 getScreenBottomRight()
	{
		Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		pos.Scale(new Vector3(1, -1f, 1f));
		return pos;
	}
}
