/*
 * One queued reward, holding its type and amount, both serialized as version-two JSON fields so
 * pending rewards can be saved.
 */
using Gartador.Serializer;

namespace Rewards
{
    public class RewardData : IPlayerPrefsData
    {
        [JsonField(Version.Two)][EnumStoreType(EnumStoreType.Value)] public RewardType RewardType;
        [JsonField(Version.Two)] public int Count;

        public RewardData()
        {
        }

        public RewardData(RewardType rewardType, int count) 
        {
            RewardType = rewardType;
            Count = count;
        }
    }
}
