/*
 * Reports the player's first contact with a gate or goal trigger to the object tagged
 * GameController by SendMessage. Type 1 sends GateSuccess, type 2 sends GateFault and type 3 sends
 * CanoeGoal.
 */
using UnityEngine;

public class CanoeTrigger : MonoBehaviour {

    public int triggerType;

    //トリガーの種類を設定する
    //1 ゲート成功の判定用
    //2 ゲート失敗の判定用
    //3 ゴールの判定用

    private GameObject gameController;
    /// <summary>
    /// Set on the first player contact and never cleared, so each trigger reports once.
    /// </summary>
    private bool isFinish;

	// Use this for initialization
	void Start () {
        //ゲームコントローラーの取得
        gameController = GameObject.FindGameObjectWithTag("GameController");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D (Collider2D other){
        if(isFinish){
            return;
        }
        if(other.tag != "Player"){
            return;
        }
        isFinish = true;
        // For gate triggers, disables the colliders of the LeftGate, RightGate and GateSuccess
        // children under the root. A pass through one gate can then produce only one outcome, not
        // both success and fault.
        if (triggerType != 3)
        {
            transform.root.gameObject.transform.Find("LeftGate").GetComponent<BoxCollider2D>().enabled = false;
            transform.root.gameObject.transform.Find("RightGate").GetComponent<BoxCollider2D>().enabled = false;
            transform.root.gameObject.transform.Find("GateSuccess").GetComponent<BoxCollider2D>().enabled = false;
        }

        if (triggerType == 1)
        {
            gameController.SendMessage("GateSuccess", transform.position);
        }
        else if (triggerType == 2)
        {
            gameController.SendMessage("GateFault", transform.position);
        }
        else if (triggerType == 3)
        {
            gameController.SendMessage("CanoeGoal");
        }
	}
}
