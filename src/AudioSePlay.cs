/*
 * Singleton sound-effect player; Start applies the saved SE level and caches the AudioSource.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSePlay : SingletonMonoBehaviour<AudioSePlay>
{
	public AudioMixer mixer;
	AudioSource audioSouce;
	float seValue;
	
	void Start ()
	{
		seValue = PlayerPrefs.GetFloat(Constants.soundVolumeSe, 0);
		mixer.SetFloat("SeVolume", Mathf.Lerp(-80f, 10f, seValue));
		audioSouce = GetComponent<AudioSource>();
	}

	public void SetSpearFallingAudioSource (AudioClip clip)
	{
		// Every Set… method plays its clip with PlayOneShot, so effects overlap instead of
		// replacing the source's clip, and StopAudioSource stops them all.
		audioSouce.PlayOneShot(clip);
	}

	public void SetLandingAudioSource (AudioClip clip)
	{
		audioSouce.PlayOneShot(clip);
	}

	public void SetSakebiAudioSource (AudioClip clip)
	{
		audioSouce.PlayOneShot(clip);
	}

	public void SetExplosionAudioSource (AudioClip clip)
	{
		audioSouce.PlayOneShot(clip);
	}

	public void SetCanoeExplosionAudioSource (AudioClip clip)
	{
		audioSouce.PlayOneShot(clip);
	}

	public void SetShootingAudioSource (AudioClip clip)
	{
		audioSouce.PlayOneShot(clip);
	}

	public void StopAudioSource ()
	{
		audioSouce.Stop();
	}
}
