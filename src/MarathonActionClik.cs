/*
 * Relays press and release events from four directional controls to the assigned player. Each
 * direction has its own pair of down and up methods, so each press and each release reaches the
 * player as a separate call.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarathonActionClik : MonoBehaviour {
    public TrampolinePlayer player;

    // チュートリアル用のボタン
    public Button TrainingStartButton;

    // 右方向へ向きを変える
    public void RightDown()
    {
        player.RightPushDown();
    }
    public void RightUp()
    {
        player.RightPushUp();
    }

    // 左方向へ向きを変える
    public void LeftDown()
    {
        player.LeftPushDown();
    }
    public void LeftUp()
    {
        player.LeftPushUp();
    }

    // 垂直方向へ向きを変える
    // 上
    public void TopDown()
    {
        player.UpPushDown();
    }
    public void TopUp()
    {
        player.UpPushUp();
    }
    // 下
    public void BottomDown()
    {
        player.BottomPushDown();
    }
    public void BottomUp()
    {
        player.BottomPushUp();
    }
}
