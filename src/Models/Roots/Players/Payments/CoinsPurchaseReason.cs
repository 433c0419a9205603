/*
 * Reasons for a coin purchase. default(0) is Self, while None is last, at 9.
 */
namespace Models.Roots.Players.Payments
{
	public enum CoinsPurchaseReason
	{
		Self,
		ForBonuses,
		ForMoves,
		ForLives,
		ForOwls,
		ForBombs,
		ForPaywall,
		ForScratchLottery,
		LastTarget,
		None
	}
}
