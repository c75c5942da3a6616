/*
 * Measures a flick and hands it to the hammer game as a throw. PointerEnter arms a flick while the
 * game is running. Update then times it, records where the press starts and, on release, sends the
 * controller a two-element array of power and angle.
 */
using UnityEngine;

public class HammerFlickThrow : MonoBehaviour {
    HammerGameController gameController;
    float flickTime;
    bool isStart;
    bool isFlickStart;
    bool isFlick;
    Vector2 start;
    Vector2 end;
    Touch touch;

    void Start () {
        isStart = false;
        gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HammerGameController> ();
    }
    void Update () {
        if (!isStart) {
            return;
        }

        if (isFlick) {
            flickTime += Time.deltaTime;

            
			if (!isFlickStart && Input.GetKeyDown(KeyCode.Mouse0)) {
				start = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isFlickStart = true;
			}            

			// While any touch is present, the mouse release check below is skipped for that frame.
			if (Input.touchCount > 0) {
				touch = Input.GetTouch(0);
				if (!isFlickStart && touch.phase == TouchPhase.Began) {				
					start = new Vector2 (touch.position.x, touch.position.y);
                    isFlickStart = true;
				} else if (touch.phase == TouchPhase.Ended) {
					end = new Vector2 (touch.position.x, touch.position.y);
                    isFlick = false;

                    Vector2 flickDirection = new Vector2(end.x - start.x, end.y - start.y).normalized;
                    // The angle is in degrees measured from the right, so a straight-up flick
                    // gives 90.
                    float direction = Mathf.Atan2(flickDirection.y, flickDirection.x) * Mathf.Rad2Deg;
                    // Power is vertical travel divided by elapsed time, scaled by 30 for touch and
                    // 10 for the mouse. A 300-pixel upward mouse flick over 0.5 s gives 300 / (0.5
                    // * 10) = 60, and downward flicks give negative power.
                    float power = (end.y - start.y) / (flickTime * 30);
                    float[] result = {power, direction};
                    gameController.FlickThrow (result);
                    Debug.Log(power);
				}
				return;
			}

			if (Input.GetKeyUp(KeyCode.Mouse0)) {
				end = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isFlick = false;

                Vector2 flickDirection = new Vector2(end.x - start.x, end.y - start.y).normalized;
                float direction = Mathf.Atan2(flickDirection.y, flickDirection.x) * Mathf.Rad2Deg;
                float power = (end.y - start.y) / (flickTime * 10);
                float[] result = {power, direction};
                gameController.FlickThrow (result);
                Debug.Log(power);
			}
        }
    }

    public void SetGameStatus (bool flag) {
        isStart = flag;
    }
    
	public void PointerEnter() {
        if (!isStart) {
            return;
        }
		Debug.Log ("Hammer flick throw Pointer enter");
        isFlickStart = false;
        flickTime = 0f;
        isFlick = true;
	}
    
}
