/*
 * On any trigger entry, sends PoleDown by SendMessage to the tutorial controller when the pole
 * vault description flag is set, and otherwise to the main game controller. Both controllers are
 * found by tag in Start.
 */
using UnityEngine;
using DG.Tweening;

public class PoalDownTrigger : MonoBehaviour {

	private GameObject gameController;
	private GameObject howToGameController;

	// Use this for initialization
	void Start () {
		howToGameController = GameObject.FindGameObjectWithTag("HowToPlayGameController");
		gameController = GameObject.FindGameObjectWithTag("GameController");
	}

	void OnTriggerEnter2D(Collider2D collider2D){
		if(AllGameDifinition.isPoleVaultDescription){
			howToGameController.SendMessage("PoleDown");
		}else{
			gameController.SendMessage("PoleDown");
		}
	}
}
