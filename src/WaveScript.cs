/*
 * Holds the ship objects that are children of a wave. All of them are reactivated each time the
 * wave is enabled, and the wave reports whether any is still active.
 */
using UnityEngine;

public class WaveScript : MonoBehaviour {

    // 船オブジェクト
    private GameObject[] waveShips;

	// Use this for initialization
	void Awake () {
        // 波単位で持つ船の数を取得して、配列に格納する
        waveShips = new GameObject[transform.childCount];
        // Awake runs before the first OnEnable, so the array is filled before OnEnable walks it.
        for (int i = 0; i < transform.childCount; i++)
        {
            waveShips[i] = transform.GetChild(i).gameObject;
        }
    }

    void OnEnable()
    {
        foreach (var ship in waveShips)
        {
            ship.SetActive(true);
        }
    }

    // 波に含まれる船が全員倒されたら、falseを返す
    public bool ShipsStillAlive()
    {
        for (int i = 0; i < waveShips.Length; i++)
        {
            // A ship counts as defeated once it is deactivated. One active ship keeps the wave
            // alive.
            if (waveShips[i].activeSelf) return true;
        }
        return false;
    }
}
