/*
 * Holds the season to unlock and the reason the paywall opened, which controls the exit button.
 */
namespace Windows.Paywall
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
