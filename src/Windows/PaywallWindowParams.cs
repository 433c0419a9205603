/*
 * Carries the season and call reason that the paywall window reads in Initialize.
 */
namespace Windows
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
