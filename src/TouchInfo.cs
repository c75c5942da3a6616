/*
 * The phase of the first touch as AppUtil.GetTouch reports it. Began to Canceled keep the numbers
 * of TouchPhase, because GetTouch casts a TouchPhase to this type; None means no touch.
 */
public enum TouchInfo {
	// タッチなし
	None = -1,
	// タッチ開始
	Began = 0,
	// タッチ移動
	Moved = 1,
	// タッチ静止
	Stationary = 2,
	// タッチ終了
	Ended = 3,
	// タッチキャンセル
	Canceled = 4,
}
