/*
 * Carries the Action that DailyBonusWindow passes on to the reward window after a claim.
 */
using System;

namespace Windows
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
