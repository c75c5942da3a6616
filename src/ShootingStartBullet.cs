using UnityEngine;

public class ShootingStartBullet : MonoBehaviour
{
	private ShootingGameController gameController;

	void Start ()
	{
		GameObject obj = GameObject.FindGameObjectWithTag ("GameController");
		gameController = obj.GetComponent<ShootingGameController> ();
	}

	public void StartBullet ()
	{
		gameController.Shooting ();
	}
}
