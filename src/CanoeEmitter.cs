/*
 * Manages prefab waves for the canoe stage. Awake swaps each prefab reference for an inactive
 * child instance, so later calls work on scene objects. SetEmitter activates the current wave,
 * advances the index and reports whether more waves remain for the difficulty. StartEmit instead
 * cycles through the waves while polling, and SetRandomEmitter sometimes shows one random wave.
 */
using UnityEngine;
using System.Collections;

public class CanoeEmitter : MonoBehaviour
{
	public GameObject[] waves;

	public GameObject waveItem;

	public GameObject[] randomWaves;

	int currentWave;

	WaveScript[] waveScripts;

	bool isPlaying;

	void Awake ()
	{
		waveScripts = new WaveScript[waves.Length];
		for (int i = 0; i < waves.Length; i++) {
			Debug.Log ("emitter awake : " + i);
			// The array slot now holds the instance, not the prefab.
			waves [i] = Instantiate (waves [i], transform.position, Quaternion.identity);
			waves [i].transform.parent = transform;
			waves [i].SetActive (false);
			waveScripts [i] = waves [i].GetComponent<WaveScript> ();
		}
		waveItem = Instantiate (waveItem, transform.position, Quaternion.identity);
		waveItem.transform.parent = transform;
		waveItem.SetActive (false);

		for (int i = 0; i < randomWaves.Length; i++) {
			randomWaves [i] = Instantiate (randomWaves [i], transform.position, Quaternion.identity);
			randomWaves [i].transform.parent = transform;
			randomWaves [i].SetActive (false);
		}
	}

	IEnumerator StartEmit ()
	{
		// With no waves, the coroutine ends at once.
		if (waves.Length == 0) {
			yield break;
		}
		while (true) {
			// Waits while isPlaying is true, then runs the current wave until ShipsStillAlive is
			// false.
			while (isPlaying) {
				Debug.Log("Emitter : " + currentWave);
				yield return new WaitForSeconds (1);
			}
			waves [currentWave].SetActive (true);
			while (waveScripts [currentWave].ShipsStillAlive ()) {
				yield return new WaitForSeconds (1);
			}
			waves [currentWave].SetActive (false);
			// The index wraps to 0 after the last wave.
			if (waves.Length <= ++currentWave) {
				currentWave = 0;
			}
			
		} 
	}

	public void SetStartFlag (bool flag)
	{
		isPlaying = flag;
	}

	public bool getStartFlag ()
	{

		return isPlaying;
	}

	public bool SetEmitter ()
	{
		waves[currentWave].SetActive(true);
		// Children deactivated during an earlier pass are turned back on.
		for (int i = 0; i < waves[currentWave].transform.childCount; i++) {
			waves[currentWave].transform.GetChild(i).gameObject.SetActive(true);
		}
		++currentWave;
		int waveLength = waves.Length;
		// Difficulty 0 drops the last two waves and difficulty 1 drops the last one; with 5 waves
		// at difficulty 0 the third call returns false.
		if (AllGameDifinition.difficulty == 0) {
			waveLength = waveLength - 2;
		} else if (AllGameDifinition.difficulty == 1 ) {
			waveLength = waveLength - 1;
		}

		if (waveLength <= currentWave) {
			return false;
		}
		return true;
	}

	public void SetItemEmitter ()
	{
		waveItem.SetActive (true);
	}

	public void SetRandomEmitter ()
	{
		// The upper bound is exclusive, so rand is 1..5 and a wave appears on one call in five.
		int rand = Random.Range (1, 6);
		if (rand != 1) {
			return;
		}
		int length = randomWaves.Length;
		int index = Random.Range (0, length);
		randomWaves [index].SetActive (true);
		// The wave must have a child named "present" with a CanoeRandomItem.
		randomWaves[index].transform.Find("present").GetComponent<CanoeRandomItem>().SetStartFlag(true);
	}
}
