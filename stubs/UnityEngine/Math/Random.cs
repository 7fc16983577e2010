// Stand-in for the Unity engine (UnityEngine.Random): not the engine.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            lock (generator) return minInclusive + (maxInclusive - minInclusive) * (float)generator.NextDouble();
        }

        // The upper end excluded; with the ends swapped, the result lies in (maxExclusive, minInclusive].
        public static int Range(int minInclusive, int maxExclusive)
        {
            lock (generator)
            {
                if (minInclusive == maxExclusive) return minInclusive;
                if (minInclusive < maxExclusive) return generator.Next(minInclusive, maxExclusive);
                return generator.Next(maxExclusive + 1, minInclusive + 1);
            }
        }
    }
}
