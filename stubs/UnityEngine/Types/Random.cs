// Stands in for the Unity engine's UnityEngine.Random: a static random source over one System.Random,
// with the engine's ranges (int max exclusive, float max inclusive).

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static int Range(int min, int max)
        {
            return min < max ? _random.Next(min, max) : min > max ? max + 1 + _random.Next(min - max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (float) _random.NextDouble() * (max - min);
        }
    }
}
