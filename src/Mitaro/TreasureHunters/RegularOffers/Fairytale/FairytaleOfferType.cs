/*
 * Three fairytale offer variants, numbered 0 to 2.
 */
namespace Mitaro.TreasureHunters.RegularOffers.Fairytale {
	public enum FairytaleOfferType { Fairytale1, Fairytale2, Fairytale3 }
}
