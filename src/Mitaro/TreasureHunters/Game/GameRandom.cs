/*
 * Holds one static System.Random for the whole game. Zenject's Initialize seeds it from
 * Environment.TickCount, InitRandom can reseed it with a known seed, and Seed reports that seed.
 */
using System;
using Zenject;

namespace Mitaro.TreasureHunters.Game {
	public class GameRandom : IInitializable {
        private static Random _random;

        private static int _seed;
	    
        public void Initialize()
		{
            InitRandom(Environment.TickCount);
		}

        public static void InitRandom(int seed)
        {
            _seed = seed;
            _random = new Random(seed);
        }

        public static int Seed
        {
            get { return _seed; }    
        }

        /// <summary>
        /// Next excludes max, so Range(0, 3) returns 0, 1 or 2. The float overload scales
        /// NextDouble instead, so Range(2f, 4f) with 0.5 gives 3.
        /// </summary>
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return (float)_random.NextDouble() * (max - min) + min;
        }

	}
}
