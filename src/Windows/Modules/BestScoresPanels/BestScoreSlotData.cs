/*
 * Fixed pairing of a zero-based leaderboard position with the score record shown in that row.
 */
using SelmeTo.BestScores.Data;

namespace Windows.Modules.BestScoresPanels
{
    public class BestScoreSlotData
    {
        public readonly int Place;
        public readonly BestScoreData Data;

        public BestScoreSlotData(int place, BestScoreData data)
        {
            Place = place;
            Data = data;
        }
    }
}
