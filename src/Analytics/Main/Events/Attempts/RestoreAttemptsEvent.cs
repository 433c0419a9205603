/*
 * Builds the attempt-restore purchase event, labelled by the window that opened the attempt store.
 */
using Analytics.Main.Events.Components;
using Models;
using Windows.Lives;

namespace Analytics.Main.Events.Attempts
{
    public class RestoreAttemptsEvent : MainAnalyticsEvent
    {
        public RestoreAttemptsEvent(LivesWindowOrigin origin, int restoredCount, int timerValue)
        {
            EventId = "5.2";
            EventName = "restore attempt";
            EventCategory = "purchase";
            Screen = "attempt store";

            // An origin outside these three is only logged, and this constructor leaves EventLabel
            // unset.
            switch (origin)
            {
                case LivesWindowOrigin.LivesPanel:
                    EventLabel = "attempt store click";
                    break;
                case LivesWindowOrigin.ReplayGame:
                    EventLabel = "block replay game";
                    break;
                case LivesWindowOrigin.StartGame:
                    EventLabel = "block start game";
                    break;
                default:
                    Log.Info("No implementation for " + origin, LogContext.Default);
                    break;
            }

            EventValue = restoredCount;
            // EventCount uses the same soft-purchase counter call as the other coin purchase
            // events, so they share one numbering.
            EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            // The coin cost is fixed at 500 whatever restoredCount is.
            CoinOperations = 500;
            Value2 = timerValue;
        }
    }
}
