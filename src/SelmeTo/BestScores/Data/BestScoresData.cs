/*
 * Best scores for one season and level. The list starts empty, and BestScoresRequester appends one
 * entry per response item.
 */
using System.Collections.Generic;

namespace SelmeTo.BestScores.Data
{
    public class BestScoresData
    {
        public int Season;
        public int Level;
        public readonly List<BestScoreData> BestScores = new List<BestScoreData>();
       
        public BestScoresData(int season, int level)
        {
            Season = season;
            Level = level;
        }
    }
}
