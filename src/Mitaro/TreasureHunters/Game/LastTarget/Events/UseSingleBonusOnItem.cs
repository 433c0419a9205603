/*
 * Event message carrying the item a single bonus should be applied to and the reason the bonus use
 * was requested.
 */
using Mitaro.TreasureHunters.Windows.BuyBonus;

namespace Mitaro.TreasureHunters.Game.LastTarget.Events
{
    public class UseSingleBonusOnItem
    {
        public UseSingleBonusOnItem(BaseItem item, UseBonusCallReason callReason)
        {
            Item = item;
            CallReason = callReason;
        }

        public BaseItem Item { get; private set; }

        public UseBonusCallReason CallReason { get; private set; }
    }
}
