/*
 * Carries the season PaywallWindow uses for analytics, the game start and its season check, and
 * why it was opened.
 */
namespace Windows_Legacy.Paywall {
    public class PaywallWindowParams : BaseWindowParams {
        public int Season;
        public PaywallWindowCallReason CallReason;

        public PaywallWindowParams(int season, PaywallWindowCallReason callReason) {
            this.Season = season;
            this.CallReason = callReason;
        }
        
    }
}
