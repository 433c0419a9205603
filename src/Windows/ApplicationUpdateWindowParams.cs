/*
 * Parameters for ApplicationUpdateWindow: the reason the prompt opened, passed to analytics and
 * the store call, and a callback run when the window closes.
 */
using System;
using UnityEngine;
using ApplicationUpdate;

namespace Windows
{
    public class ApplicationUpdateWindowParams : BaseWindowParams
    {
        public ApplicationUpdateCallReason CallReason;
        public Action Callback;

        public ApplicationUpdateWindowParams(ApplicationUpdateCallReason callReason, Action callback)
        {
            CallReason = callReason;
            Callback = callback;
        }

    }
}
