/*
 * Reward entries and the queue that holds them, stored as player-prefs data; JsonField attributes
 * mark which members take part in JSON.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Rewards
{
	public class RewardData : IPlayerPrefsData
	{
		[EnumStoreType(EnumStoreType.Value)]
		[JsonField]
		public RewardType RewardType;

		[JsonField]
		public int Count;

		public RewardData() {}

		public RewardData(RewardType rewardType, int count)
		{
			RewardType = rewardType;
			Count = count;
		}
	}

	[JsonField]
	public class RewardsData : IPlayerPrefsData
	{
		[JsonField]
		public List<RewardData> RewardsQueue = new List<RewardData>();

		public RewardsData() { }
	}
}
