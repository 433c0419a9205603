/*
 * Stored rate-button flag, plus a marker showing the one-time copy has run.
 */
namespace Mitaro.TreasureHunters.AppRate {
	[JsonField(26)]
	public class AppRateData : IPlayerPrefsData {
		[JsonField(26)]
		public bool IsUserPressedRateButton;
		[JsonField(26)]
		public bool IsDataTransferedFromViral;
	}
}
