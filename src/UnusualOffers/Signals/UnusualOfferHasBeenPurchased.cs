/*
 * Zenject signal carrying the UnusualOfferId of a purchased offer.
 */
using Zenject;

namespace UnusualOffers.Signals
{
	public class UnusualOfferHasBeenPurchased : Signal<UnusualOfferHasBeenPurchased, UnusualOfferId>
    {
    }
}
