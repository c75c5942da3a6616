/*
 * Singleton music player whose Start applies the saved BGM level and caches the AudioSource.
 * SetAudio swaps in any clip, and the game-over and stage-complete methods load their clip from
 * Resources by path each time.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioPlay : SingletonMonoBehaviour<AudioPlay> {
	public AudioMixer mixer;
	AudioClip gameOverAudio;
	AudioClip stageCompleteAudio;
	AudioSource audioSouce;
	float bgmValue;

	void Start ()
	{
		bgmValue = PlayerPrefs.GetFloat(Constants.soundVolumeBgm, 0);
		mixer.SetFloat("BgmVolume", Mathf.Lerp(-80f, 10f, bgmValue));
		audioSouce = GetComponent<AudioSource>();
	}

	public void SetAudio (AudioClip clip)
	{
		audioSouce.clip = clip;
		audioSouce.Play();
	}

	public void StopAudioSource ()
	{
		audioSouce.Stop();
	}

	public void SetGameOverAudio ()
	{
		gameOverAudio = (AudioClip)Resources.Load("sound/se/GameOver");
		// Stopping first ends the current clip before the new one is assigned.
		audioSouce.Stop();
		audioSouce.clip = gameOverAudio;
		audioSouce.Play();
	}

	public void SetStageCompleteAudio ()
	{
		stageCompleteAudio = (AudioClip)Resources.Load("sound/se/StageComplete");
		audioSouce.Stop();
		audioSouce.clip = stageCompleteAudio;
		audioSouce.Play();
	}
}
