/*
 * Drives one pole segment's Rigidbody2D and HingeJoint2D. Start records its spawn pose. Later
 * calls push the segment, reopen or clamp the hinge's upper angle limit according to poalPosition,
 * switch off its collider, or restore the spawn pose and hide it.
 */
using UnityEngine;

public class PoalController : MonoBehaviour {

	private Rigidbody2D rgbd2D;
	private HingeJoint2D Hjoint2D;

	//붐대 위치
	public int poalPosition;

	private Vector2 startPos;
	private Quaternion startRotation;

	// Use this for initialization
	void Start () {
		rgbd2D = GetComponent<Rigidbody2D>();
		Hjoint2D = GetComponent<HingeJoint2D>();
		startPos = transform.position;
		startRotation = transform.rotation;
	}

	public void ReadyStart(){
		Debug.Log("pole ready start");
	}

	/// <summary>
	/// Gravity rises to 3 and the velocity is zeroed last, but the two forces added just before are
	/// still applied at the next physics step.
	/// </summary>
	public void stopPoal(){
		rgbd2D.gravityScale = 3f;
		rgbd2D.AddForce(Vector2.down * 2000f);
		rgbd2D.AddForce(Vector2.left * 1200f);
		rgbd2D.velocity = Vector3.zero;
	}

	/// <summary>
	/// After the push, the hinge max is reopened to 80 with normal gravity so the segment can
	/// swing.
	/// </summary>
	public void StartPoal(){
		rgbd2D.AddForce(Vector2.down * 500f);
		rgbd2D.AddForce(Vector2.right * 50f);
		rgbd2D.gravityScale = 1f;
		JointAngleLimits2D jointAngleLimit = Hjoint2D.limits;
		jointAngleLimit.max = 80f;
		Hjoint2D.limits = jointAngleLimit;
	}

	public void PoleDown(){
		rgbd2D.gravityScale = 1f;
		JointAngleLimits2D jointAngleLimit = Hjoint2D.limits;
		// Only positions 1 and 2 change the max, to 50 and 40. Any other value writes the limit
		// back unchanged.
		switch(poalPosition){
			case 1:{
				jointAngleLimit.max = 50f;
				break;
			}
			case 2:{
				jointAngleLimit.max = 40f;
				break;
			}
		}
		Hjoint2D.limits = jointAngleLimit;
	}

	public void PoleReverse(){
		JointAngleLimits2D jointAngleLimit = Hjoint2D.limits;
		// Both known positions close the limit to 0. Any other poalPosition leaves the limit as it
		// was.
		switch(poalPosition){
			case 1:{
				jointAngleLimit.max = 0f;
				break;
			}
			case 2:{
				jointAngleLimit.max = 0f;
				break;
			}
		}
		Hjoint2D.limits = jointAngleLimit;
	}

	public void ColliderDisable(){
		GetComponent<BoxCollider2D>().enabled = false;
	}

	public void SetStartPosition(){
		rgbd2D.gravityScale = 0f;
		rgbd2D.angularVelocity = 0f;
		rgbd2D.velocity = Vector2.zero;
		transform.position = startPos;
		transform.rotation = startRotation;
		GetComponent<BoxCollider2D>().enabled = true;
		if(Hjoint2D != null){
			JointAngleLimits2D jointAngleLimit = Hjoint2D.limits;
			jointAngleLimit.max = 0f;
			Hjoint2D.limits = jointAngleLimit;
		}
		// The object ends inactive, so it has to be activated again before another attempt.
		gameObject.SetActive(false);
	}

	public void RestartJump(){
		rgbd2D.simulated = true;
	}

	public void PoalFixed(){
	}
}
