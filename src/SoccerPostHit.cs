/*
 * Treats the ball touching the post like a save, reporting it to the ball and the controller, and
 * stops the keeper when the keeper touches it; each happens once until ResetPostHit clears the
 * flags.
 */
using UnityEngine;

/// <summary>
/// サッカーポストヒットクラス
/// </summary>
public class SoccerPostHit : MonoBehaviour {

  public SoccerGameController gameController;
  public SoccerKeeper keeper;
  public SoccerBall ball;

  private bool isKeeperHit;
  private bool isBallHit;

  void Start () {
    isKeeperHit = false;
  }

  /// <summary>
  /// 初期化処理
  /// </summary>
  public void ResetPostHit() {
    isKeeperHit = false;
    isBallHit = false;
  }

  void OnTriggerEnter2D (Collider2D other) {
    if (!isBallHit && (other.tag == "Player")) {
      isBallHit = true;
      ball.HitKeeper();
      gameController.HitKeeper();
    }

    if (!isKeeperHit && (other.tag == "EnemyPlayer")) {
      isKeeperHit = true;
      keeper.HitPost();
    }
  }
}
