using Advertisement;
using Analytics.Main.Events.Components;

namespace Analytics.Main.Events.Ad
{
    /// <summary>
    /// Rewarded-ad gift event; the requester decides between the coins label and the moves label.
    /// </summary>
    public class PaidAdAppGiftEvent : MainAnalyticsEvent
    {
        public PaidAdAppGiftEvent(AdvertisementRequester requester)
        {
            EventId = "10.30";
            EventName = "paid ad";
            EventCategory = "app gift";
            // Every requester other than the map button (coins) is reported as a moves gift.
            EventLabel = requester == AdvertisementRequester.MapButton ? "get coins" : "get moves";
            Screen = "unity ads";

            EventCount = 3;
            // Only the map button records 20 coins; the moves gift records zero coins.
            CoinOperations = requester == AdvertisementRequester.MapButton ? 20 : 0;
        }
    }
}
