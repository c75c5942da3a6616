/*
 * Lucky item on the field: when an object tagged Spear enters its trigger, pointText grows from
 * zero to full size over one second and then snaps back to zero, and the JavelinGameController
 * found by the GameController tag is told through HitLuckyItem.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class JavelinLuckyItem : MonoBehaviour
{
    public Text pointText;
    JavelinGameController gameController;//JavelinGameControllerクラスを格納する変数

    void Start()
    {
        // The point text starts hidden at zero scale until a spear hits the item.
        pointText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<JavelinGameController>();//JavelinGameControllerクラスを匿名状態から格納
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("item " + other.tag);
        if (other.tag == "Spear")
        {
            pointText.GetComponent<RectTransform>().DOScale(new Vector3(1, 1), 1).OnComplete(() =>
            {
                pointText.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 1);
            });
            gameController.HitLuckyItem();
        }
    }
}
