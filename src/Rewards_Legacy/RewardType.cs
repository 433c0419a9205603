/*
 * Kinds of reward that can be queued. Members are numbered by declaration order, so inserting or
 * reordering one shifts the values of later members.
 */
namespace Rewards_Legacy
{
	public enum RewardType
	{
					Coins,
					SingleBonus,
					LineBonus,
					MixerBonus,
					Lives,
					Moves,
					Paywall,
					ScratchLotteryTicket,
					UnlimitedLives,
					MetaworldLevel,
					CrossLinesBonus,
					RhombusBonus,
					Crystals,
				MetaworldV2Booster,
	}
}
