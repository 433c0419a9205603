/*
 * Pair of reward type and amount used by daily bonuses.
 */
using Rewards;

namespace DailyBonus
{
	public struct DailyBonusRewardData
	{
		public RewardType Type;
		public int Count;

		public DailyBonusRewardData(RewardType type, int count)
		{
			Type = type;
			Count = count;
		}
	}
}
