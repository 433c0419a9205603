/*
 * Consumes rewards at once or queues them, each as a RewardType with an int count.
 */
using System.Collections.Generic;

namespace Rewards_Legacy
{
	public interface IRewardsController
	{
		void ConsumeRewards(Dictionary<RewardType, int> rewards);
		void AddRewardToQueue(RewardType rewardType, int count);
		void AddRewardsToQueue(Dictionary<RewardType, int> rewards);
	}
}
