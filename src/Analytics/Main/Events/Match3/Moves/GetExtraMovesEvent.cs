/*
 * Builds the purchase event for buying extra moves at the caller's coin price once moves run out,
 * with EventValue 5 and the current move counts.
 */
using Models;
using Models.Roots.Players.Scenes.Match3.Moves;

namespace Analytics.Main.Events.Match3.Moves
{
    public class GetExtraMovesEvent : MainAnalyticsEvent
    {
        public GetExtraMovesEvent(int price)
        {
            EventId = "3.2";
            EventName = "get extra moves";
            EventCategory = "purchase";
            EventLabel = "moves end";
            Screen = "move store";
            EventValue = 5;
            // Numbered from the soft-purchase counter shared with the other coin purchase events.
            EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            CoinOperations = price;

            var movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
