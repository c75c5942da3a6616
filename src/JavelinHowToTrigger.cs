/*
 * Trigger that moves the tutorial from the tapping phase to the throw phase when an object tagged
 * Player enters it.
 */
using UnityEngine;

public class JavelinHowToTrigger : MonoBehaviour
{
    public JavelinHowToPlay howToPlay;//JavelinHowToPlayクラスを格納する変数

    private void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")//プレイヤーの何も持っていないhead位置が入ったら
        {
            howToPlay.ThrowButtonMoveStart();//連打の演出を終わらせるコルーチン処理を開始する関数を呼び出す
        }
    }
}
