/*
 * Request-group parameters holding the lives-window call reason that is logged with each send.
 */
namespace Windows {
    public class LivesRequestGroupParams : BaseRequestGroupParams
    {
        public LivesWindowCallReason CallReason;

        public LivesRequestGroupParams(LivesWindowCallReason callReason) {
            CallReason = callReason;
        }
    }
}
