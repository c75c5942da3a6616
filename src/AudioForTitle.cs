/*
 * Applies the saved BGM and SE levels to the mixer on start, mapping 0..1 onto -80..10 dB, then
 * plays the attached source.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioForTitle : MonoBehaviour
{
	public AudioMixer mixer;
	float bgmValue;
	float seValue;
	
	void Start ()
	{
		bgmValue = PlayerPrefs.GetFloat(Constants.soundVolumeBgm, 0);
		seValue = PlayerPrefs.GetFloat(Constants.soundVolumeSe, 0);
		mixer.SetFloat("BgmVolume", Mathf.Lerp(-80f, 10f, bgmValue));
		mixer.SetFloat("SeVolume", Mathf.Lerp(-80f, 10f, seValue));
		GetComponent<AudioSource>().Play();
	}
}
