/*
 * Animates the arrow image after StartThrow. Update moves it 200 units right per frame for one
 * second, then the coroutine stops it, calls FinishThrow on the controller and puts the image back
 * at its start position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ArcheryThrow : MonoBehaviour {

	public Image arrowImg;

	ArcheryGameController2 gameController;

	bool arrowThrowing;

	RectTransform rect;

	Vector2 startPos;

	float posX;

	// Use this for initialization
	void Start () {

		GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
		gameController = gameControllerObj.GetComponent<ArcheryGameController2>();
		rect = arrowImg.GetComponent<RectTransform>();
		startPos = rect.localPosition;
		posX = rect.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (arrowThrowing) {
			// The step is per frame, so distance depends on frame rate: about 12000 units in the
			// second at 60 fps.
			posX += 200;
			rect.localPosition = new Vector3( posX , rect.localPosition.y , 0 );
		}
	}

	public void StartThrow()
	{
		arrowThrowing = true;

		StartCoroutine(ArrowThrowStop());
	}

	IEnumerator ArrowThrowStop ()
	{
		yield return new WaitForSeconds(1.0f);
		arrowThrowing = false;
		gameController.FinishThrow();
		rect.localPosition = startPos;
		posX = startPos.x;

	}
}
