/*
 * Carries the single option for filling a main analytics event: whether move counts are added.
 */
using Mitaro.TreasureHunters.Analytics.Main;

namespace Mitaro.TreasureHunters.Analytics {
	public class MainAnalyticsEventFillerParams : AnalyticsEventFillerParams {
		public bool FillMoves;

		public MainAnalyticsEventFillerParams(bool fillMoves) {
			FillMoves = fillMoves;
		}
	}
}
