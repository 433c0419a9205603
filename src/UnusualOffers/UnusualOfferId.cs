/*
 * Lists a single offer id, NewSeasonOffer, which is 0.
 */
namespace UnusualOffers
{
	public enum UnusualOfferId
	{
		NewSeasonOffer
	}
}
