/*
 * Inputs for the bonus purchase window: which bonus to sell, why it was opened, and a callback
 * told whether a package was bought.
 */
using System;

namespace Windows
{
    public class BuyBonusWindowParams : BaseWindowParams
    {
        public BonusType BonusType;
        public Action<bool> Callback;
        public UseBonusCallReason CallReason;

        public BuyBonusWindowParams(BonusType bonusType, Action<bool> callback, UseBonusCallReason callReason)
        {
            BonusType = bonusType;
            Callback = callback;
            CallReason = callReason;
        }
    }
}
