/*
 * Reacts once to the Player-tagged object entering this trigger, by floorType: 2, 3 and 4 set its
 * Rigidbody2D drag to 0.05, 0.4 and 0.6 (3 and 4 also call CurlingController camera methods), and
 * 5 calls GameFinish.
 */
using UnityEngine;

public class CurlingFloor : MonoBehaviour {

    public int floorType;
    bool isHit;

	// Use this for initialization
	void Start () {
		
	}

    public void SetHitFlag(bool flag) {
        isHit = flag;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player") {
            // Re-entry is ignored until SetHitFlag(false) clears isHit, and any other floorType
            // value only logs.
            if (!isHit)
            {
                isHit = true;
                Debug.Log("Floor hit : " + floorType);
                if (floorType == 2)
                {
                    coll.gameObject.GetComponent<Rigidbody2D>().drag = 0.05f;
                }
                else if (floorType == 3) {
                    coll.gameObject.GetComponent<Rigidbody2D>().drag = 0.4f;
                    coll.GetComponent<CurlingController>().RemoveViewCamera();
                }
                else if(floorType == 4) {
                    coll.gameObject.GetComponent<Rigidbody2D>().drag = 0.6f;
                    coll.GetComponent<CurlingController>().StopCamera();
                }
                else if(floorType == 5) {
                    coll.GetComponent<CurlingController>().GameFinish();
                }
            }
        }
    }
}
