/*
 * Paywall reasons: FromMap is 0 and FromDefeat is 1.
 */
namespace Mitaro.TreasureHunters.Windows.Paywall {
	public enum PaywallWindowCallReason { FromMap, FromDefeat }
}
