/*
 * Holds inspector references to a list of poles and a 2D rigidbody.
 */
using UnityEngine;

public class GoalFixedJointTrigger : MonoBehaviour {
    HingeJoint2D Hjoint2D;
    public PoalController[] poleList;
    public Rigidbody2D rgbd2D;

	// Use this for initialization
	void Start () {
		
	}
}
