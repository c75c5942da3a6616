using UnityEngine;

//ゲームのフェイズを管理するトリガー
public class LongJumpCanTrigger : MonoBehaviour
{
    private GameObject gameController;//JavelinGameControllerを格納する変数

    // Start is called before the first frame update
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            gameController.SendMessage("SetGameStatus", 2);//プレイヤーがゲームのフェイズを飛んでいる段階に遷移
        }
    }
}
