/*
 * Chooses the board item a bonus will target: set the bonus type, select the central item or a
 * given one, read the current item, or turn selection off.
 */
namespace Game
{
    public interface IBonusTargetSelector
    {
        void SetBonusType(BonusType bonusType);
        void SelectCentralItem();
        void Select(BaseItem centralItem);
        void TurnOff();
        bool IsActive();
        BaseItem GetCurrentItem();
    }
}
