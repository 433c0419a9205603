/*
 * Parameters for RegularOffersWindow. They give the offer to show, an optional action run on close
 * unless a purchase clears it, and the reason the popup opened.
 */
using System;
using RegularOffers;

namespace Windows {
    public class RegularOffersWindowParams : BaseWindowParams
    {
        public RegularOfferType OfferType;
        public Action Callback;
        public PopupWindowCallReason CallReason;

        public RegularOffersWindowParams(RegularOfferType offerType, Action callback, PopupWindowCallReason callReason) {
            OfferType = offerType;
            Callback = callback;
            CallReason = callReason;
        }
    }
}
