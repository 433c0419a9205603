/*
 * Picks a bonus's target cell: set the bonus type, select a given or the central cell, query the
 * current cell and active state, then turn off.
 */
using Game_Legacy.GameField;
using Scenes.Match3.Bonuses;

namespace Game_Legacy
{
    public interface IBonusTargetSelector
    {
        void SetBonusType(BonusId bonusId);
        void SelectCentralItem();
        void Select(Cell centralItem);
        void TurnOff();
        bool IsActive();
        Cell GetCurrentItem();
    }
}
