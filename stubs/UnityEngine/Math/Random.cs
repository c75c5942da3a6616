// Stand-in for UnityEngine.Random (Unity engine): Range(int, int) leaves out max, Range(float, float) and
// value include both ends; backed by System.Random, which InitState reseeds for reproducible runs.
namespace UnityEngine
{
    public static class Random
    {
        private const int Steps = 1 << 24;
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Uniform in [0, 1], both ends included.
        public static float value => rng.Next(Steps + 1) / (float)Steps;

        // min <= result < max; when max < min the engine gives max < result <= min; min when they are equal.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
            return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
        }

        // Between the two bounds, both included (either order).
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (maxInclusive - minInclusive) * value;
    }
}
