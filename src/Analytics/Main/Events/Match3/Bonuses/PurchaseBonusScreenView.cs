/*
 * Builds the screen-view event for buying a bonus during a level, with the bonus name and move
 * counts.
 */
using Analytics.Main.Events.Match3.Components;
using Scenes.Match3.Bonuses;
using Models;

namespace Analytics.Main.Events.Match3.Bonuses
{
    public class PurchaseBonusScreenView : MainAnalyticsEvent
    {
        public PurchaseBonusScreenView(BonusId bonusId)
        {
            EventId = "4.4";
            EventName = "get item";
            EventCategory = "screen view";
            EventLabel = BonusNameGetter.Get(bonusId);
            Screen = "level";

            var movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            // Value4 sums used and remaining moves, so 5 used plus 10 left is 15.
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
