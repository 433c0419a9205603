/*
 * Carries the three fill flags from the factory to the filler, which forwards them unchanged,
 * together with the event, through the data-filling signal.
 */
namespace Analytics_Legacy.NorneRio
{
  public class NorneRioAnalyticsEventFillerParams : AnalyticsEventFillerParams
  {
    public bool FillUsedMoves;
    public bool FillMovesLimit;
    public bool FillNearbyValues;

    public NorneRioAnalyticsEventFillerParams (bool fillUsedMoves, bool fillMovesLimit, bool fillNearbyValues)
    {
      FillUsedMoves = fillUsedMoves;
      FillMovesLimit = fillMovesLimit;
      FillNearbyValues = fillNearbyValues;
    }
  }
}
