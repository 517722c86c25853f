// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random();

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        // Max excluded; returns min when the range is empty.
        public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => _rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
    }
}
