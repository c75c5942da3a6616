/*
 * On start, reports the x position of its child named StartPos to the game controller through
 * SetStartPosition; after that, each time an object tagged Player enters its trigger it sends
 * SetGameStatus with 4.
 */
using UnityEngine;

//ゲームフェイズを管理するトリガー
public class LongJumpFlyingTrigger : MonoBehaviour
{
    private GameObject gameController;//JavelinGameControllerを格納する変数

    // Start is called before the first frame update
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        // transform.Find searches only direct children, so StartPos must be an immediate child of
        // this object.
        gameController.SendMessage("SetStartPosition", transform.Find("StartPos").transform.position.x);//JavelinGameControllerのスタート位置格納変数を更新するメソッドにプレイヤーの初期位置を渡す
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("player hit flying trigger : " + other.transform);
            gameController.SendMessage("SetGameStatus", 4);//ゲームのフェイズをUIをいじること自由な状態に変更
        }
    }
}
