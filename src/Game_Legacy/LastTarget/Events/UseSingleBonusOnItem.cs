/*
 * Event message carrying the target cell, exposed as Item, and the reason the single bonus was
 * called. Both are set once in the constructor and are read-only afterwards.
 */
using Game_Legacy.GameField;
using Match3.Scripts.Models.Services;
using Windows_Legacy.BuyBonus;

namespace Game_Legacy.LastTarget.Events
{
    public class UseSingleBonusOnItem : IEvent
    {
        public Cell Item { get; private set; }
        public UseBonusCallReason CallReason { get; private set; }

        public UseSingleBonusOnItem(Cell item, UseBonusCallReason callReason)
        {
            Item = item;
            CallReason = callReason;
        }
    }
}
