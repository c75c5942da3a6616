// Stand-in for UnityEngine.Time (Unity engine): a fixed frame clock of 0.02 s of game time per frame,
// scaled by timeScale; never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 0.02f;
        private static double now, unscaledNow;
        private static float scale = 1f;

        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get { return Step * scale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        internal static double timeAsDouble { get { return now; } }

        internal static void Advance()
        {
            deltaTime = Step * scale;
            now += deltaTime;
            unscaledNow += Step;
        }

        internal static void Reset() { now = 0; unscaledNow = 0; scale = 1f; deltaTime = 0f; }
    }
}
