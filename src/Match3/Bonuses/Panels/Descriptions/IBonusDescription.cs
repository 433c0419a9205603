/*
 * Fills a bonus description from a BonusId and toggles its visibility.
 */
using Scenes.Match3.Bonuses;

namespace Match3.Bonuses.Panels.Descriptions
{
    public interface IBonusDescription
    {
        void Setup(BonusId bonusId);
        void Show(bool value);
    }
}
