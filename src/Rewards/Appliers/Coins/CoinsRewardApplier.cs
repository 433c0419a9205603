/*
 * Adds a countable reward's count to CoinsCount; a negative count lowers it.
 */
using Models.Roots.Players.Resources.Coins;

namespace Rewards.Appliers.Coins
{
    public class CoinsRewardApplier : RewardApplier<CountableReward>
    {
        private readonly CoinsModel _coinsModel;

        public CoinsRewardApplier(CoinsModel coinsModel)
        {
            _coinsModel = coinsModel;
        }
        
        protected override void Apply(CountableReward reward)
        {
            _coinsModel.CoinsCount += reward.Count;
        }
    }
}
