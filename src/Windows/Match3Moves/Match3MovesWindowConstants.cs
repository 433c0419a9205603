/*
 * Price tiers for buying extra moves, each pairing a coin price with the reward types granted.
 */
namespace Windows.Match3Moves
{
    using System.Collections.Generic;
    
    public static class Match3MovesWindowConstants
    {
        /// <summary>
        /// Indexed by how many times moves were bought, clamped to the last entry: the first
        /// purchase (count 0) costs 400, and the fifth and later cost 1200.
        /// </summary>
        public static readonly IList<Reward> Rewards = new List<Reward>
        {
            new Reward(400, Reward.RewardType.Moves),
            new Reward(600, Reward.RewardType.Moves, Reward.RewardType.Cross),
            new Reward(800, Reward.RewardType.Moves, Reward.RewardType.Cross, Reward.RewardType.Horizontal),
            new Reward(1000, Reward.RewardType.Moves, Reward.RewardType.Cross, Reward.RewardType.SuperLong),
            new Reward(1200, Reward.RewardType.Moves, Reward.RewardType.Cross, Reward.RewardType.Horizontal, Reward.RewardType.SuperLong),
        };
        
        public struct Reward
        {
            public enum RewardType
            {
                Moves,
                Cross,
                Horizontal,
                SuperLong
            }
            
            
            public readonly RewardType[] RewardsRewardTypes;
            public readonly int Price;
            
            
            /// <summary>
            /// The params array lets each tier list its reward types inline; the array is stored as
            /// given.
            /// </summary>
            public Reward(int price, params RewardType[] rewardsReward)
            {
                RewardsRewardTypes = rewardsReward;
                Price = price;
            }
        }
    }
}
