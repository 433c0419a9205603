/*
 * Reward kinds, numbered 0 to 15 in order; reordering changes every later value.
 */
namespace Mitaro.TreasureHunters.Rewards {
	public enum RewardType {
		Coins, SingleBonus, LineBonus, MixerBonus, Lives, Moves, CoinsAndBonuses, CoinsAndBonuses2, Paywall, ScratchLotteryTicket, UnlimitedLives, MetaworldLevel, CrossLinesBonus, RhombusBonus, Crystals, MetaworldV2Booster
	}
}
