/*
 * Carries an optional action that the daily bonus window runs after the reward is claimed.
 */
using System;

namespace Windows_Legacy.DailyBonus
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
