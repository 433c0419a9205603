/*
 * Bonus panel contract: Initialize takes the bonus type, Show takes a visibility flag.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IBonusPanel
    {
        void Initialize(BonusType bonusType);
        void Show(bool value);
    }
}
