/*
 * Scrolls the material's main texture vertically while started and not paused.
 */
using UnityEngine;

public class CanoeBackGround : MonoBehaviour
{
	bool isStart;
	public float speed = 0.1f;

	void Update ()
	{
		if (!isStart) {
			return;
		}
		if (AllGameDifinition.isCanoePause) {
			return;
		}
		// The offset wraps into [0,1); speed 0.1 at 12 s gives 0.2. Because the material is
		// shared, every renderer using it scrolls together.
		float y = Mathf.Repeat(Time.time * speed, 1);
		Vector2 offset = new Vector2(0, y);
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
	}

	public void SetStartFlag (bool flag)
	{
		isStart = flag;
	}
}
