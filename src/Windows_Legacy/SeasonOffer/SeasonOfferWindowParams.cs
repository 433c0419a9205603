/*
 * Window parameters for season offers, carrying a callback and the place the offer was shown from.
 */
using Windows_Legacy.RegularOffers;
using System;
namespace Windows_Legacy.SeasonOffer
{
    public class SeasonOfferWindowParams : BaseWindowParams
    {
        public Action Callback;
        public PopupWindowShowPlace ShowPlace;

        public SeasonOfferWindowParams(Action callback, PopupWindowShowPlace callReason)
        {
            Callback = callback;
            // The callReason argument is stored as ShowPlace.
            ShowPlace = callReason;
        }
    }
}
