/*
 * Event naming the item to hit with the Single bonus and the reason the bonus is used;
 * UseSingleBonusOnItemHandler passes both to the bonuses controller.
 */
using Windows;
using JetBrains.Annotations;
using Game;
using Windows.BuyBonus;

namespace Events.GameEvents
{
    public class UseSingleBonusOnItem
    {
        public UseSingleBonusOnItem(BaseItem item, UseBonusCallReason callReason)
        {
            Item = item;
            CallReason = callReason;
        }

        public BaseItem Item { get; private set; }

        public UseBonusCallReason CallReason{ get; private set; }
    }
}
