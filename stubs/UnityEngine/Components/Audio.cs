// Stand-in for UnityEngine.AudioSource, UnityEngine.AudioClip and UnityEngine.Audio.AudioMixer (Unity
// engine): sources and mixers keep their state and values; nothing is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        // A disabled or inactive source, or one without a clip, does not start, as in the engine.
        public void Play() { isPlaying = clip != null && isActiveAndEnabled; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
