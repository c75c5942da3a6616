/*
 * Moves the goalkeeper after each kick and reports a save when the ball touches it. MoveKeeper
 * rolls a direction from odds that depend on the ball's curve and the keeper's side, tilts the
 * keeper and sets moveStatus. Update then shifts it a fixed step every frame until HitPost or
 * ResetKeeper clears that status.
 */
using UnityEngine;

/// <summary>
/// サッカーゲームのゴールキーパークラス
/// </summary>
public class SoccerKeeper : MonoBehaviour {

  public SoccerGameController gameController;

  /// <summary>
  /// 動かしたかどうか
  /// </summary>
	private bool isKeep;
  /// <summary>
  /// キーパーの移動方向
  /// </summary>
	private MoveStatus moveStatus = MoveStatus.none;
  /// <summary>
  /// RectTransform
  /// </summary>
	private RectTransform rect;
  /// <summary>
  /// キーパーの初期位置
  /// </summary>
  private Vector2 startPos;
  /// <summary>
  /// キーパーのポジション
  /// </summary>
  private Vector2 pos;
  /// <summary>
  /// キーパーのX座標
  /// </summary>
  private float posX;
  /// <summary>
  /// キーパーのY座標
  /// </summary>
  private float posY;

  /// <summary>
  /// キーパーのポジション状態
  /// </summary>
	enum MoveStatus {
    /// <summary>
    /// none stops Update from moving the keeper.
    /// </summary>
    none = 0,
    right,
    left,
    upper,
    rightUpper,
    leftUpper
  }

  /// <summary>
  /// The start position and the working coordinates come from the same transform, so the first move
  /// begins where the keeper stands.
  /// </summary>
  void Start () {
    rect = GetComponent<RectTransform>();
    startPos = transform.position;
    pos = rect.position;
    posX = pos.x;
    posY = pos.y;
  }

  /// <summary>
  /// Steps are per frame and not scaled by time: moving right for 60 frames shifts the keeper 60 ×
  /// 0.04 = 2.4 units.
  /// </summary>
  void Update () {
		if (moveStatus != MoveStatus.none) {
			switch (moveStatus) {
      case MoveStatus.right:
        posX += 0.04f;
        break;
      case MoveStatus.left:
        posX -= 0.04f;
        break;
      case MoveStatus.upper:
        posY += 0.03f;
        break;
      case MoveStatus.rightUpper:
        posX += 0.04f;
        posY += 0.04f;
        break;
      case MoveStatus.leftUpper:
        posX -= 0.04f;
        posY += 0.04f;
        break;
      }

      pos.x = posX;
      pos.y = posY;
      rect.position = pos;
		}
	}

  /// <summary>
  /// 初期化処理
  /// </summary>
  public void ResetKeeper () {
    isKeep = false;
    moveStatus = MoveStatus.none;
    transform.position = startPos;
    // The working coordinates are reread after the position is restored; otherwise the next move
    // would resume from where the last one stopped.
    pos = rect.position;
    posX = pos.x;
    posY = pos.y;
  }

  /// <summary>
  /// キーパーの移動
  /// </summary>
  /// <param name="ballCurveType"></param>
  /// <param name="keeperPosType"></param>
  public void MoveKeeper (int ballCurveType, int keeperPosType) {
    int rand = Random.Range(1, 11); // 1, 2, ... 9, 10
    int randomMin = 0;
    int randomMax = 11;
    // Curve or side values that match no case keep min 0 and max 11, which sends every roll to the
    // left branch.
    switch (ballCurveType) {
      // ボールが左カーブ
      case 1:
        switch (keeperPosType) {
          // センターキーパー
          case 0:
            randomMin = 6;
            randomMax = 9;
            break;
          // 右カーブキーパー（左寄りシュート）
          case 1:
            randomMin = 2;
            randomMax = 5;
            break;
          // 左カーブキーパー（右寄りキーパー）
          case 2:
            randomMin = 7;
            randomMax = 9;
            break;
        }
        break;
      // ボールが右カーブ
      case 2:
        switch (keeperPosType) {
          // センターキーパー
          case 0:
            randomMin = 3;
            randomMax = 6;
            break;
          // 右カーブキーパー（左寄りシュート）
          case 1:
            randomMin = 3;
            randomMax = 5;
            break;
          // 左カーブキーパー（右寄りキーパー）
          case 2:
            randomMin = 7;
            randomMax = 10;
            break;
        }
        break;
      // ボールが真上
      case 3:
        switch (keeperPosType) {
          // センターキーパー
          case 0:
            randomMin = 4;
            randomMax = 8;
            break;
          // 右カーブキーパー（左寄りシュート）
          case 1:
            randomMin = 2;
            randomMax = 6;
            break;
          // 左カーブキーパー（右寄りキーパー）
          case 2:
            randomMin = 6;
            randomMax = 10;
            break;
        }
        break;
    }

    // Example for a left-curving ball against the centre keeper (min 6, max 9): rolls 1 to 5 go
    // right (50%), 6 to 8 go left (30%), and 9 or 10 move up half the time, so the keeper stays
    // put 10% of the time.
    if (rand < randomMin) { // 右に移動
      // Each side is split evenly between a flat dive tilted 90 degrees and an upward dive tilted
      // 45 degrees.
      if (Random.Range(1, 3) == 1) {
        moveStatus = MoveStatus.right;
        rect.Rotate(new Vector3(0, 0, 90));
      } else {
        moveStatus = MoveStatus.rightUpper;
        rect.Rotate(new Vector3(0, 0, -45));
      }
    }
    else if ((rand >= randomMin) && (rand < randomMax)) { // 左に移動
      if (Random.Range(1, 3) == 1) {
        moveStatus = MoveStatus.left;
        rect.Rotate(new Vector3(0, 0, -90));
      } else {
        moveStatus = MoveStatus.leftUpper;
        rect.Rotate(new Vector3(0, 0, 45));
      }
    } else if (Random.Range(1, 3) == 1)
    { // 上に移動
      moveStatus = MoveStatus.upper;
    }
  }

    /// <summary>
    /// ポストに当たったら停止
    /// </summary>
    public void HitPost () {
        moveStatus = MoveStatus.none;
    }

  /// <summary>
  /// ボールに触れたとき
  /// </summary>
  /// <param name="other"></param>
  void OnTriggerEnter2D(Collider2D other) {
    // isKeep makes the save count only once per kick until ResetKeeper clears it.
    if (!isKeep && (other.tag == "Player")) {
      isKeep = true;
      other.GetComponent<SoccerBall>().HitKeeper();
      gameController.HitKeeper();
    }
	}

}
