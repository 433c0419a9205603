/*
 * Chooses which offer to show, an optional action for a close without a purchase, and the show
 * place that is passed on to the panel and the analytics.
 */
using System;
using RegularOffers;

namespace Windows.RegularOffers
{
	public class RegularOffersWindowParams : BaseWindowParams
	{
		public RegularOfferType OfferType;
		public Action Callback;
		public PopupWindowShowPlace ShowPlace;

		public RegularOffersWindowParams(RegularOfferType offerType, Action callback,
			PopupWindowShowPlace callReason)
		{
			OfferType = offerType;
			Callback = callback;
			ShowPlace = callReason;
		}
	}
}
