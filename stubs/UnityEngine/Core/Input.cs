// Stand-in for UnityEngine.Input (Unity engine): mouse, touches and keys are set by the host's
// commands and by tests (Press/Release/Touch/EndTouch); the "Down"/"Up" states last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum KeyCode { None = 0, Space = 32, P = 112, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }
    public enum DeviceOrientation { LandscapeLeft = 3 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static bool touching, touchEnded;
        private static Touch touch;

        public static Vector3 mousePosition { get; set; }
        // The device lies still, held landscape.
        public static Vector3 acceleration { get; }
        public static DeviceOrientation deviceOrientation { get; } = DeviceOrientation.LandscapeLeft;

        /// <summary>
        /// Unity's GetKeyDown and GetKeyUp stay true for the frame in which the state changed; this
        /// stub matches that only if EndFrame runs once per frame, because that call clears both
        /// sets.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return held.Contains(KeyOf(name)); }
        private static KeyCode KeyOf(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "space": return KeyCode.Space;
                // Unity throws ArgumentException for a key name it does not know. Here an unknown
                // name longer than one character maps to KeyCode.None and reads as not held. A
                // single character is cast straight to a KeyCode.
                default: return name.Length == 1 ? (KeyCode)name[0] : KeyCode.None;
            }
        }
        /// <summary>
        /// Unity also reports the right (1) and middle (2) mouse buttons. Here any button other
        /// than 0 is never pressed.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held.Contains(KeyCode.Mouse0); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down.Contains(KeyCode.Mouse0); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up.Contains(KeyCode.Mouse0); }
        public static int touchCount { get { return touching || touchEnded ? 1 : 0; } }
        /// <summary>
        /// The index is ignored and the single stored touch is returned. Unity throws when the
        /// index is not below touchCount.
        /// </summary>
        public static Touch GetTouch(int index) { return touch; }

        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }

        // A finger (and the left mouse button) down at a screen point, or moved there while down.
        public static void Touch(float x, float y)
        {
            var p = new Vector2(x, y);
            touch = new Touch { position = p, phase = touching ? (p == touch.position ? TouchPhase.Stationary : TouchPhase.Moved) : TouchPhase.Began };
            touching = true;
            mousePosition = new Vector3(x, y, 0f);
            Press(KeyCode.Mouse0);
        }

        public static void EndTouch()
        {
            if (!touching) return;
            touching = false;
            touchEnded = true;
            touch.phase = TouchPhase.Ended;
            Release(KeyCode.Mouse0);
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            touchEnded = false;
            if (touching && touch.phase != TouchPhase.Stationary) touch.phase = TouchPhase.Stationary;
        }

        internal static void Reset() { held.Clear(); EndFrame(); touching = false; mousePosition = Vector3.zero; }
    }
}
