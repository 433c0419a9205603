/*
 * Holds the bonus type BuyBonusWindow offers, the callback told whether a package was bought, and
 * the call reason used for analytics and for the LastTarget flag in the bank context.
 */
using System;
using Mitaro.TreasureHunters.Bonuses;

namespace Mitaro.TreasureHunters.Windows.BuyBonus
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
