/*
 * In-level bonus use: select, focus or unselect a bonus, then apply it to a board item with a
 * completion Action and a UseBonusCallReason; two flags report whether a bonus is selected and
 * whether one is in use.
 */
using Windows.BuyBonus;
using System;
using Windows;

namespace Game.Bonuses
{
    public interface IGameBonusesController
    {
        bool IsBonusSelected { get; }
        bool IsBonusUsing { get; }
        BonusesControllerType ControllerType { get; }
        void SelectBonus(BonusType bonusType);
        void UnselectBonus();
        void UseBonusOnItem(BaseItem item, Action callback, UseBonusCallReason callReason);
        void FocusBonus(BonusType bonusType);
    }
}
