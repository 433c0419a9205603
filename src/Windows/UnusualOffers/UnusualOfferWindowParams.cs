/*
 * Read-only parameters for unusual-offer windows: the reason the windows queue opened the window,
 * and a callback the window can run once it closes.
 */
using System;
using Map.WindowsQueues;

namespace Windows.UnusualOffers
{
    public class UnusualOfferWindowParams : IWindowParams
    {
        public readonly WindowsQueueCallReason CallReason;
        public readonly Action Callback;

        public UnusualOfferWindowParams(WindowsQueueCallReason callReason, Action callback)
        {
            CallReason = callReason;
            Callback = callback;
        }
    }
}
