/*
 * Builds the app-gift event for extra moves earned by watching a paid ad, with EventValue 3 and
 * the current move counts.
 */
using Models;
using Models.Roots.Players.Scenes.Match3.Moves;

namespace Analytics.Main.Events.Match3.Moves
{
    public class GetExtraMovesAdEvent : MainAnalyticsEvent
    {
        public GetExtraMovesAdEvent()
        {
            EventId = "3.10";
            EventName = "get extra moves";
            EventCategory = "app gift";
            EventLabel = "paid ad";
            EventValue = 3;
            Screen = "level";

            MovesModel movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            // Value4 is total moves, used plus remaining.
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
