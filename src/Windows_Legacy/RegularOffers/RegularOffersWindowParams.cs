/*
 * Arguments for the regular offers window: which offer to show, where it was opened from, and the
 * action to run when it closes without a purchase.
 */
using System;
using RegularOffers;

namespace Windows_Legacy.RegularOffers
{
	public class RegularOffersWindowParams : BaseWindowParams
	{
		public RegularOfferType OfferType;
		public Action Callback;
		public PopupWindowShowPlace ShowPlace;
		
		public RegularOffersWindowParams(RegularOfferType offerType, Action callback, PopupWindowShowPlace callReason)
		{
			OfferType = offerType;
			Callback = callback;
			ShowPlace = callReason;
		}
	}
}
