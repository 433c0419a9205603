/*
 * Window parameters holding an Action callback and the popup show place that the caller passes as
 * callReason.
 */
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.Windows.SeasonOffer
{
	public class SeasonOfferWindowParams : BaseWindowParams
    {
		public Action Callback;
		public PopupWindowShowPlace ShowPlace;
		public SeasonOfferWindowParams(Action callback, PopupWindowShowPlace callReason)
        {
			this.Callback = callback;
			ShowPlace = callReason;
        }
    }
}
