/*
 * Carries what RegularOffersWindow needs: which offer panel to show, where the popup was opened
 * from (for analytics), and an optional callback that runs on close unless a purchase cleared it.
 */
using System;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.RegularOffers;

namespace Mitaro.TreasureHunters.Windows.RegularOffers
{
	public class RegularOffersWindowParams : BaseWindowParams
	{
		public RegularOfferType OfferType;
		public Action Callback;
		public PopupWindowShowPlace ShowPlace;
		

		public RegularOffersWindowParams(RegularOfferType offerType, Action callback, PopupWindowShowPlace callReason)
		{
			this.OfferType = offerType;
			this.Callback = callback;
			this.ShowPlace = callReason;
		}
	}
}
