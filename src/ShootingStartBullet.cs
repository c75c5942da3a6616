/*
 * Lets a caller start a shot by forwarding to ShootingGameController.Shooting. Start must run
 * before StartBullet.
 */
using UnityEngine;

public class ShootingStartBullet : MonoBehaviour
{
	private ShootingGameController gameController;

	void Start ()
	{
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag ("GameController");
		gameController = gameControllerObj.GetComponent<ShootingGameController> ();
	}

	public void StartBullet ()
	{
		gameController.Shooting ();
	}
}
