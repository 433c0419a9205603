/*
 * Carries the guarded season and the call reason; FromDefeat hides the paywall's exit button.
 */
namespace Mitaro.TreasureHunters.Windows.Paywall
{
	public class PaywallWindowParams : BaseWindowParams
	{
		public int Season;
		public PaywallWindowCallReason CallReason;

		public PaywallWindowParams(int season, PaywallWindowCallReason callReason)
		{
			Season = season;
			CallReason = callReason;
		}
	}
}
