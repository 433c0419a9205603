/*
 * Panel for one bonus: initialized with its id, then shown or hidden with a bool.
 */
using Scenes.Match3.Bonuses;

namespace Game_Legacy
{
    public interface IBonusPanel
    {
        void Initialize(BonusId bonusId);
        void Show(bool value);
    }
}
