// Stand-in for UnityEngine.Random: one static generator; InitState(seed) makes runs repeatable.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The maximum is excluded; when max <= min the result is min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            double unit = generator.Next() / (double)(int.MaxValue - 1);
            return minInclusive + (float)((maxInclusive - minInclusive) * unit);
        }
    }
}
