/*
 * Carries the reason the lives window was opened, which its analytics events report.
 */
namespace Windows_Legacy.Lives
{
    public class LivesWindowParams : BaseWindowParams
    {
        public LivesWindowCallReason CallReason;

        public LivesWindowParams(LivesWindowCallReason callReason)
        {
            CallReason = callReason;
        }
    }
}
