/*
 * Consumes a bundle of RewardType counts, or adds one reward or a whole bundle to a queue.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Rewards {
    public interface IRewardsController {
        void ConsumeRewards(Dictionary<RewardType, int> rewards);
        void AddRewardToQueue (RewardType rewardType, int count);
        void AddRewardsToQueue(Dictionary<RewardType, int> rewards);
	}
}
