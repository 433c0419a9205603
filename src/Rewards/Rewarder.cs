using System.Collections.Generic;
using Rewards.Appliers;

// Gives rewards to the player (no file of the project held it), written from its callers (windows, purchasers,
// the social loginer): each reward goes to the applier that RewardsAppliersFactory makes for its RewardId.
namespace Rewards
{
    public class Rewarder
    {
        private readonly RewardsAppliersFactory _rewardsAppliersFactory;

        public Rewarder(RewardsAppliersFactory rewardsAppliersFactory)
        {
            _rewardsAppliersFactory = rewardsAppliersFactory;
        }

        public void GiveReward(IReward reward)
        {
            _rewardsAppliersFactory.Create(new RewardsAppliersFactoryParams(reward.RewardId)).Apply(reward);
        }

        public void GiveRewards(IEnumerable<IReward> rewards)
        {
            foreach (IReward reward in rewards)
            {
                GiveReward(reward);
            }
        }
    }
}
