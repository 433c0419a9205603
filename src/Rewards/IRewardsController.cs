/*
 * Declares reward handling. A type-to-count dictionary goes to ConsumeRewards, or rewards are
 * queued one at a time or in bulk. The file also lists every reward type.
 */
using System.Collections.Generic;

namespace Rewards
{
	public interface IRewardsController
	{
		void ConsumeRewards(Dictionary<RewardType, int> rewards);

		void AddRewardToQueue   (RewardType rewardType, int count);

		void AddRewardsToQueue(Dictionary<RewardType, int> rewards);
	}

	public enum RewardType
	{
		Coins,
		SingleBonus,
		LineBonus,
		MixerBonus,
		Lives,
		Moves,
		CoinsAndBonuses,
		CoinsAndBonuses2,
		Paywall,
		ScratchLotteryTicket,
		UnlimitedLives,
		MetaworldLevel,
		CrossLinesBonus,
		RhombusBonus,
		Crystals,
		MetaworldV2Booster
	}
}
