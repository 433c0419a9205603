/*
 * Carries the reward type whose name the rewards icons factory appends to the prefab path.
 */
namespace Windows.Match3Moves.Sections.RewardsIconsPanels
{
    using Utils.Factories;
    
    public class RewardsIconsFactoryParams : IFactoryParams
    {
        public readonly Match3MovesWindowConstants.Reward.RewardType RewardRewardType;
        
        
        public RewardsIconsFactoryParams(Match3MovesWindowConstants.Reward.RewardType rewardRewardType)
        {
            RewardRewardType = rewardRewardType;
        }
    }
}
