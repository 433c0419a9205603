/*
 * Carries the call reason that LivesWindow reports to analytics and forwards to the lives request
 * window.
 */
namespace Mitaro.TreasureHunters.Windows.Lives
{
    public class LivesWindowParams: BaseWindowParams
    {
        public LivesWindowCallReason CallReason;

        public LivesWindowParams(LivesWindowCallReason callReason)
        {
            CallReason = callReason;
        }
    }
}
