/*
 * Builds the screen-view event for the paid ad screen, with a fixed count of 3.
 */
using Advertisement;
using Analytics.Main.Events.Components;

namespace Analytics.Main.Events.Ad
{
    public class PaidAdScreenViewEvent : MainAnalyticsEvent
    {
        public PaidAdScreenViewEvent(AdvertisementRequester requester)
        {
            EventId = "10.28";
            EventName = "paid ad";
            EventCategory = "screen view";
            // Any requester other than MapButton gets the moves label.
            EventLabel = requester == AdvertisementRequester.MapButton ? "click from map" : "click for moves";
            Screen = "paid ad screen";

            EventCount = 3;
        }
    }
}
