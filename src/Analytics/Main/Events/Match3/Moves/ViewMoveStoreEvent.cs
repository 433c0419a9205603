/*
 * Builds the screen-view event for the move store opened when moves run out, with used moves in
 * Value2 and total moves in Value4.
 */
using Models;
using Models.Roots.Players.Scenes.Match3.Moves;

namespace Analytics.Main.Events.Match3.Moves
{
    public class ViewMoveStoreEvent : MainAnalyticsEvent
    {
        public ViewMoveStoreEvent()
        {
            EventId = "3.1";
            EventName = "view move store";
            EventCategory = "screen view";
            EventLabel = "moves end";
            Screen = "move store";

            MovesModel movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            // The total is used plus remaining, so 20 used and 0 left give 20.
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
