/*
 * Nine reward kinds numbered 0 to 8, with Coins as the zero default.
 */
namespace Rewards
{
	public enum RewardId
	{
		Coins,
		UnlimitedLives,
		Lives,
		SeasonMap,
		Moves,
		Bonuses,
		ScratchLotteryTickets,
		DailyMoves,
		AceInTheHoleSeasonMap
	}
}
