/*
 * Optional callback that the daily bonus window invokes after the reward is claimed.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.DailyBonus
{
    public class DailyBonusWindowParams : BaseWindowParams
    {
        public Action Callback;

        public DailyBonusWindowParams(Action callback)
        {
            Callback = callback;
        }
    }
}
