/*
 * Holds an optional callback that LivesGiftWindow invokes after it closes; null skips it.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.LivesGift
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
