/*
 * IRewardsController whose three methods all have empty bodies, so queuing or consuming rewards
 * through it has no effect.
 */
using System.Collections.Generic;
using Rewards;

namespace Rewards_Legacy
{
    public class MockRewardsController : IRewardsController
    {
        public void AddRewardsToQueue(Dictionary<RewardType, int> rewards)
        {
        }

        public void AddRewardToQueue(RewardType rewardType, int count)
        {
        }

        public void ConsumeRewards(Dictionary<RewardType, int> rewards)
        {
        }
    }
}
