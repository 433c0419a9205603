/*
 * Lists the three fairytale offer variants, numbered 0 to 2.
 */
namespace RegularOffers.Fairytale
{
	public enum FairytaleOfferType
	{
		Fairytale1,
		Fairytale2,
		Fairytale3,
	}
}
