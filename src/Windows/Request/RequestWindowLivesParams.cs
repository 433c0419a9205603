/*
 * Request window parameters for a lives request, adding the call reason that RequestWindow
 * forwards to the lives group.
 */
using System;
using Windows.Lives;

namespace Windows.Request
{
    public class RequestWindowLivesParams : RequestWindowParams
    {
        public LivesWindowCallReason CallReason;

        public RequestWindowLivesParams(RequestWindowType type, Action<bool> callback, LivesWindowCallReason callReason) : base(type, callback)
        {
            CallReason = callReason;
        }
    }
}
