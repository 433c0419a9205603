/*
 * Carries the bonus id that BonusesFactory uses to choose which bonus prefab to instantiate.
 */
using Scenes.Match3.Bonuses;
using Utils.Factories;

namespace Match3.Bonuses
{
    public class BonusesFactoryParams : IFactoryParams
    {
        public readonly BonusId BonusId;

        public BonusesFactoryParams(BonusId bonusId)
        {
            BonusId = bonusId;
        }
    }
}   
