/*
 * Keeps one shared System.Random behind static methods. Initialize seeds it from
 * Environment.TickCount, and InitRandom can reseed it with a known value that Seed then reports.
 * Range needs one of the two to have run first.
 */
using System;
using Zenject;

namespace Game {
    public class GameRandom : IInitializable {
        private static Random _random;

        private static int _seed;

        public static int Seed {
            get { return _seed; }
        }


        public void Initialize() {
            InitRandom(Environment.TickCount);
        }

        public static void InitRandom(int seed) {
            _seed = seed;
            _random = new Random(seed);
        }

        /// <summary>
        /// The upper bound is exclusive, as with Random.Next, so Range(0, 3) yields 0, 1 or 2.
        /// </summary>
        public static int Range(int min, int max) {
            return _random.Next(min, max);
        }

        public static float Range(float min, float max) {
            return (float) _random.NextDouble() * (max - min) + min;
        }
    }
}
