/*
 * Builds the spend-resource event for using a bonus in a level, with the bonus name and move
 * counts.
 */
using Analytics.Main.Events.Match3.Components;
using Scenes.Match3.Bonuses;
using Models;

namespace Analytics.Main.Events.Match3.Bonuses
{
    public class UseBonusEvent : MainAnalyticsEvent
    {
        public UseBonusEvent(BonusId bonusId)
        {
            EventId = "4.1";
            EventName = "use item";
            EventCategory = "spend resource";
            Screen = "level";
            EventLabel = BonusNameGetter.Get(bonusId);
            // EventCount comes from the bonus resources' own usage counter, not the soft-purchase
            // counter that purchase events use.
            EventCount = Model.Root.Player.Resources.Bonuses.GetAndIncreaseBonusUsageId();

            var movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }
    }
}
