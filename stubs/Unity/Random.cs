// Stand-in for UnityEngine.Random: integer Range excludes max, float Range includes it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rand = new System.Random();

        /// <summary>Fixes the sequence (Unity's Random.InitState).</summary>
        public static void InitState(int seed) { _rand = new System.Random(seed); }

        public static int Range(int min, int max)
        {
            if (max <= min) { return min; }
            return _rand.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            if (max <= min) { return min; }
            return min + (float)_rand.NextDouble() * (max - min);
        }

        public static float value { get { return (float)_rand.NextDouble(); } }
    }
}
