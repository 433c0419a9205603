/*
 * Carries the single FillMoves switch, which MainAnalyticsEventFiller.Fill reads to decide whether
 * to record move counts.
 */
namespace Analytics
{
	public class MainAnalyticsEventFillerParams : AnalyticsEventFillerParams
	{
		public bool FillMoves;

		public MainAnalyticsEventFillerParams(bool fillMoves)
		{
			FillMoves = fillMoves;
		}
	}
}
