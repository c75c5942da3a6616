/*
 * Moves the arrow according to its state. It starts 4 world units right of the screen's left edge.
 * In the flying state it travels right at 9 units per second, and in the attached state it sinks
 * at 1.5 units per second. Every other state, including the default ready state, leaves it still.
 */
using UnityEngine;

public class ArcheryArrow : MonoBehaviour {

	public Camera mainCamera;

	GameObject gameController;
	ArrowStatus arrowStatus;
	Vector3 startPos;

	void Start () {
		var left = mainCamera.ScreenToWorldPoint (Vector3.zero);
		transform.position = new Vector3(left.x + 4, transform.position.y, 0);
		// The starting position is kept so that code 1 can return the arrow here before each new
		// shot.
		this.startPos = transform.position;
	}

	void Update () {
		if(arrowStatus == ArrowStatus.flying){
			transform.Translate(9f * Time.deltaTime, 0, 0);
		}else if(arrowStatus == ArrowStatus.attached){
			transform.Translate(0, -1.5f * Time.deltaTime, 0);
		}else{
			return;
		}
	}

	/// <summary>
	/// Maps integer codes from the controllers to states: 1 ready (and back to the start position),
	/// 2 flying, 3 attached, 4 missed, 5 end; any other code changes nothing.
	/// </summary>
	public void SetArrowStatus(int type){

		switch (type) {
		case 1:
			arrowStatus = ArrowStatus.ready;
			transform.position = this.startPos;
			break;
		case 2:
			arrowStatus = ArrowStatus.flying;
			break;
		case 3:
			arrowStatus = ArrowStatus.attached;
			break;
		case 4:
			arrowStatus = ArrowStatus.missed;
			break;
		case 5:
			arrowStatus = ArrowStatus.end;
			break;
		default:
			break;
		}
	}

	enum ArrowStatus{
		ready,
		flying,
		attached,
		missed,
		end
	}

}
