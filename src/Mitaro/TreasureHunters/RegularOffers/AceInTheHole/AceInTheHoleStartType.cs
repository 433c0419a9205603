/*
 * Two start triggers: AfterPaywallDefeat is 0 and AfterClosingPaywallWindow is 1.
 */
namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole {
	public enum AceInTheHoleStartType {
		AfterPaywallDefeat,
		AfterClosingPaywallWindow
	}
}
