/*
 * Transaction reasons, numbered 0 to 13 in declaration order; reordering them renumbers them.
 */
namespace Mitaro.TreasureHunters.Payment {
	public enum TransactionReason {
		Coins,
		Bonus,
		Moves,
		Lives, Season, Offer,
		Owl, Bomb, Cats,
        Sands,
        Paywall,
        ScratchLottery,
		MetaworldSkipLevel,
        MetaworldV2Booster,
	}
}
