/*
 * Builds the purchase event for paying the caller's coin price after a bird target is lost,
 * numbered from the soft-purchase counter.
 */
using Models;

namespace Analytics.Main.Events.Match3.ClearField
{
    public class LostTargetPurchaseEvent : MainAnalyticsEvent
    {
        public LostTargetPurchaseEvent(int price)
        {
            EventId = "3.6";
            EventName = "lost target";
            EventCategory = "purchase";
            EventLabel = "bird";
            Screen = "level";
            EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            CoinOperations = price;
        }
    }
}
