/*
 * Message carrying the item to apply a single bonus to and the reason that use was requested; both
 * values are fixed at construction.
 */
using Windows.BuyBonus;
using Windows;

namespace Game.LastTarget.Events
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
