/*
 * Builds the notification event for the five-moves-left warning in a level, with the current move
 * counts.
 */
using Models;
using Models.Roots.Players.Scenes.Match3.Moves;

namespace Analytics.Main.Events.Match3.Moves
{
    public class GetExtraMovesNotification : MainAnalyticsEvent
    {
        public GetExtraMovesNotification()
        {
            EventId = "3.9";
            EventName = "get extra moves";
            EventCategory = "notification";
            EventLabel = "5 moves left";
            EventValue = 3;
            // EventCount comes from the social model's viral action counter, unlike the purchase
            // events, which use the soft-purchase counter.
            EventCount = Model.Root.Player.Social.GetAndIncreaseViralActionId();
            Screen = "level";

            MovesModel movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
