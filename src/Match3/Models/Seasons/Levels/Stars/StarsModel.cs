/*
 * Keeps a level's three star score thresholds.
 */
using System;

namespace Match3.Models.Seasons.Levels.Stars
{
    [Serializable]
    public class StarsModel
    {
        public int FirstStarScore;
        public int SecondStarScore;
        public int ThirdStarScore;

        public StarsModel()
        {
            
        }

        /// <summary>
        /// Stores the scores as given, without checking that they rise from the first star to the
        /// third.
        /// </summary>
        public StarsModel(int firstStarScore, int secondStarScore, int thirdStarScore)
        {
            FirstStarScore = firstStarScore;
            SecondStarScore = secondStarScore;
            ThirdStarScore = thirdStarScore;
        }
    }
}
