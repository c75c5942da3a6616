// Stand-in for UnityEngine.Animator and AnimatorUpdateMode (Unity engine): keeps its parameters and
// playback settings; it plays no animation. Animation events are raised by the host's call command.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { UnscaledTime = 2 }

    public class Animator : Behaviour
    {
        // Bools and triggers share one table: a trigger reads as a bool that stays set (no state machine consumes it).
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1f;
        public AnimatorUpdateMode updateMode;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
        public void SetTrigger(string name) { bools[name] = true; }
    }
}
