/*
 * A UI image whose four corners can be pulled off the rect one by one, as the canoe how-to does
 * to tilt the phone picture. Each Set...Size call adds its (x, y) deltas to that corner's offset,
 * and SetDefaultSize puts all four corners back on the rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class uGUIExImage : Image {

	// 各頂点のずれ
	private Vector2 leftUp;
	private Vector2 leftBottom;
	private Vector2 rightUp;
	private Vector2 rightBottom;

	public void SetLeftUpSize(float x, float y) {
		leftUp += new Vector2(x, y);
	}

	public void SetLeftBottomSize(float x, float y) {
		leftBottom += new Vector2(x, y);
	}

	public void SetRightUpSize(float x, float y) {
		rightUp += new Vector2(x, y);
	}

	public void SetRightBottomSize(float x, float y) {
		rightBottom += new Vector2(x, y);
	}

	public void SetDefaultSize() {
		leftUp = Vector2.zero;
		leftBottom = Vector2.zero;
		rightUp = Vector2.zero;
		rightBottom = Vector2.zero;
	}
}
