/*
 * Login parameters that add the call reason, which picks the analytics event and who runs
 * OnLoginFinished.
 */
using System;

namespace GPG
{
    public class GPGLoginParams : BaseLoginParams
    {
        public GPGLoginCallReason CallReason;

        public GPGLoginParams(Action<bool> callback, GPGLoginCallReason callReason) : base(callback)
        {
            CallReason = callReason;
        }
    }
}
