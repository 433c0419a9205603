/*
 * Data classes for the legacy player-prefs layer. Each RewardData pairs a RewardType with a count,
 * and RewardsData keeps a list of them as the reward queue.
 */
using System.Collections.Generic;
using LegacyPlayerPrefs;

namespace Rewards_Legacy
{
    public class RewardData : IPlayerPrefsData
    {
        [JsonField(27), EnumStoreType(EnumStoreType.Value)]
        public RewardType RewardType;
        
        [JsonField(27)]
        public int Count;

        public RewardData()
        {
        }

        public RewardData(RewardType rewardType, int count)
        {
            RewardType = rewardType;
            Count = count;
        }
    }
        
    [JsonField(27)]
    public class RewardsData : IPlayerPrefsData
    {
        [JsonField(27)]
        public List<RewardData> RewardsQueue = new List<RewardData>();
    }
}
