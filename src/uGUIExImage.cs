/*
 * A UI image whose four corners can be pulled off the rect one by one, as the canoe how-to does
 * to tilt the phone picture. Each Set...Size call moves that corner by its (x, y) deltas and
 * SetDefaultSize puts all four corners back on the rect; the corners only change how the image is
 * drawn, and nothing is drawn here, so the calls keep nothing.
 */
using UnityEngine.UI;

public class uGUIExImage : Image {

	public void SetLeftUpSize(float x, float y) {
	}

	public void SetLeftBottomSize(float x, float y) {
	}

	public void SetRightUpSize(float x, float y) {
	}

	public void SetRightBottomSize(float x, float y) {
	}

	public void SetDefaultSize() {
	}
}
