/*
 * Settings screen that loads the saved BGM and SE levels (default 0) into two sliders. It maps the
 * slider values to mixer decibels through the property setters, and SetVolume saves them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class AudioAdjuster : MonoBehaviour
{
	public AudioMixer mixer;

	public AudioSource source;

	public Slider BgmSlider;

	public Slider SeSlider;

	void Start ()
	{
		float BgmValue = PlayerPrefs.GetFloat(Constants.soundVolumeBgm, 0);
		float SeValue = PlayerPrefs.GetFloat(Constants.soundVolumeSe, 0);
		BgmSlider.value = BgmValue;
		SeSlider.value = SeValue;
	}
	
	public float BgmVolume{
		set {
			// The setter reads the slider, not the assigned value, and maps 0..1 to -80..10 dB, so
			// 0.5 gives -35 dB.
			mixer.SetFloat("BgmVolume", Mathf.Lerp(-80f, 10f, BgmSlider.value));
		}
	}
	
	public float SeVolume{
		set {
			mixer.SetFloat("SeVolume", Mathf.Lerp(-80f, 10f, SeSlider.value));
		}
	}

	public void SetVolume ()
	{
		PlayerPrefs.SetFloat(Constants.soundVolumeBgm, BgmSlider.value);
		PlayerPrefs.SetFloat(Constants.soundVolumeSe, SeSlider.value);
		PlayerPrefs.Save();
	}

	public void SampleListen ()
	{
		source.Play();
	}
}
