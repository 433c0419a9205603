/*
 * Controls bonus use on the match-3 field: a bonus is selected, focused or unselected by id, then
 * applied to a Cell with a callback and a call reason. IsBonusSelected and IsBonusUsing expose
 * those two stages, and ControllerType reports Single or Package mode.
 */
using Game_Legacy.GameField;
using Scenes.Match3.Bonuses;
using Windows_Legacy.BuyBonus;

namespace Game_Legacy.Bonuses
{
    public interface IBonusesManager
    {
        bool IsBonusSelected { get; }
        bool IsBonusUsing { get; }
        BonusesControllerType ControllerType { get; }
        void SelectBonus(BonusId bonusId);
        void UnselectBonus();
        void UseBonusOnItem(Cell item, System.Action callback, UseBonusCallReason callReason);
        void FocusBonus(BonusId bonusId);
    }
    
    public enum BonusesControllerType
    {
        Single,
        Package
    }
}
