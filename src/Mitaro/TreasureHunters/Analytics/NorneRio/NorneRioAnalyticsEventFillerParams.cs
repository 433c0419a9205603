/*
 * Carries the two flags from the factory through the filler to later handlers, saying whether to
 * fill used moves and the moves limit.
 */
namespace Mitaro.TreasureHunters.Analytics.NorneRio
{
    public class NorneRioAnalyticsEventFillerParams : AnalyticsEventFillerParams
    {
        public bool FillUsedMoves;
        public bool FillMovesLimit;

        public NorneRioAnalyticsEventFillerParams(bool fillUsedMoves, bool fillMovesLimit)
        {
            FillUsedMoves = fillUsedMoves;
            FillMovesLimit = fillMovesLimit;
        }
    }
}
