/*
 * Carries the reason the lives flow opened the request window; the lives request group reports it
 * with each send.
 */
using Mitaro.TreasureHunters.Windows.Lives;
using Mitaro.TreasureHunters.Analytics.Main;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class LivesRequestGroupParams : BaseRequestGroupParams
	{
        public LivesWindowCallReason CallReason;

        public LivesRequestGroupParams(LivesWindowCallReason callReason) : base()
		{
            CallReason = callReason;
        }
	}
}
