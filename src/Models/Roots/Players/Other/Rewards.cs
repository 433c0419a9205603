/*
 * Stores pending rewards as an ordered list of type and count pairs under rewards_queue.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Models.Roots.Players.Other
{
    public class Reward
    {        
        /// <summary>
        /// The parameterless constructor lets the JSON deserializer build entries before filling
        /// their fields.
        /// </summary>
        public Reward()
        {
        }

        /// <summary>
        /// The count is stored as given, with no range check.
        /// </summary>
        public Reward(global::Rewards.RewardType rewardType, int count)
        {
            this.RewardType = rewardType;
            this.Count = count;
        }

        #region Json

        [JsonProperty("reward_type")]
        public global::Rewards.RewardType RewardType;

        [JsonProperty("count")]
        public int Count;

        #endregion
    }


    public class Rewards : ModelNode
    {
        #region Json

        [JsonProperty("rewards_queue")]
        public List<Reward> RewardsQueue = new List<Reward>();

        #endregion
    }
}
