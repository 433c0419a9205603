// The rewrite's plain reward (no file of the project held it), written from its callers: the paywall components
// give `new Reward(RewardId.SeasonMap)` through the Rewarder, and SeasonMapRewardApplier applies it.
namespace Rewards
{
    public class Reward : IReward
    {
        public RewardId RewardId { get; private set; }

        public Reward(RewardId rewardId)
        {
            RewardId = rewardId;
        }
    }
}
