/*
 * Holds an optional action that LivesGiftWindow invokes when it closes.
 */
using System;

namespace Windows_Legacy.LivesGift
{
    public class LivesGiftWindowParams : BaseWindowParams
    {
        public Action Callback;

        public LivesGiftWindowParams(Action callback) 
        {
            Callback = callback;
        }
    }
}
