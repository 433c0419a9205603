namespace Match3.Random
{
    /// <summary>
    /// The match's one source of chance (refills, drops, creatures' moves, shuffles): Range works
    /// like UnityEngine.Random.Range (the int form excludes max, the float form includes it).
    /// </summary>
    public static class Match3Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float) _random.NextDouble() * (max - min);
        }
    }
}
