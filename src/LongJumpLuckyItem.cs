/*
 * Pops up a point label when a Player-tagged collider enters the item's trigger, scaling it from 0
 * to 1 over one second and then hiding it, and reports each hit to the long-jump controller found
 * by tag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LongJumpLuckyItem : MonoBehaviour {

	public Text pointText;
	private LongJumpGameController gameController;

	void Start()
	{
		pointText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LongJumpGameController>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			pointText.GetComponent<RectTransform>().DOScale(new Vector3(1,1), 1)
				.OnComplete(() => {
					pointText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
				});
			gameController.HitLuckyItem();
		}
	}
}
