/*
 * Builds the purchase event for unlocking a season for a fixed 700 coins, numbered from the
 * soft-purchase counter.
 */
using Models;

namespace Analytics.Main.Events.Progress
{
    public class OpenEdisodePurchaseEvent : MainAnalyticsEvent
    {
        public OpenEdisodePurchaseEvent(int seasonNumber)
        {
            EventId = "7.7";
            EventName = "open episode";
            EventCategory = "purchase";
            Screen = "season unlock";
            EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            CoinOperations = 700;
            Value2 = 700;
            // Value4 takes seasonNumber as passed, with no one-based shift.
            Value4 = seasonNumber;
        }
    }
}
