// Stand-in for the Unity engine (UnityEngine.Random): random numbers from System.Random, seedable by the host.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // 0 to 1, both ends included.
        public static float value { get { return rng.Next(0x1000001) / 16777216f; } }

        // min included, max excluded; with max below min the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return rng.Next(min, max);
            return max + 1 + rng.Next(min - max);
        }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
