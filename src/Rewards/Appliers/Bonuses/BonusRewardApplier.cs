/*
 * Adds the reward's count to the bonus whose BonusId is taken from the reward's first parameter.
 */
using Models.Roots.Players.Resources.Bonuses;
using Scenes.Match3.Bonuses;

namespace Rewards.Appliers.Bonuses
{
    public class BonusRewardApplier : RewardApplier<CountableReward>
    {
        private readonly BonusesModel _bonusesModel;

        public BonusRewardApplier(BonusesModel bonusesModel)
        {
            _bonusesModel = bonusesModel;
        }
        
        protected override void Apply(CountableReward reward)
        {
            // Params must have an entry at index 0 that casts to BonusId.
            var bonusId = (BonusId) reward.Params[0];
            _bonusesModel[bonusId] += reward.Count;
        }
    }
}
