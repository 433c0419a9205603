/*
 * Names the booster that the purchase window shows and sells.
 */
using Scenes.Match3.Bonuses;

namespace Windows.Bonuses
{
    public class BonusesWindowParams : IWindowParams
    {
        public readonly BonusId BonusId;
        public BonusesWindowParams(BonusId bonusId)
        {
            BonusId = bonusId;
        }
    }
}
