/*
 * Carries the three fill flags from the factory through Fill to the
 * DataFillingFromGameContainerRequiredSignal listeners; the class itself only stores them.
 */
namespace Analytics.NorneRio
{
    public class NorneRioAnalyticsEventFillerParams : AnalyticsEventFillerParams
    {
        public bool FillUsedMoves;
        public bool FillMovesLimit;
        public bool FillNearbyValues;

        public NorneRioAnalyticsEventFillerParams(bool fillUsedMoves, bool fillMovesLimit, bool fillNearbyValues)
        {
            FillUsedMoves = fillUsedMoves;
            FillMovesLimit = fillMovesLimit;
            FillNearbyValues = fillNearbyValues;
        }
    }
}
