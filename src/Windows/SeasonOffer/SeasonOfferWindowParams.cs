/*
 * Carries a close callback, run by BaseSeasonOfferWindow.OnClose, and the show place used in offer
 * analytics.
 */
using System;
using Windows.RegularOffers;

namespace Windows.SeasonOffer {
  public class SeasonOfferWindowParams : BaseWindowParams
  {
    public Action Callback;
    public PopupWindowShowPlace ShowPlace;
    public SeasonOfferWindowParams(Action callback, PopupWindowShowPlace callReason) {
      Callback = callback;
      ShowPlace = callReason;
    }
  }
}
