/*
 * Builds the screen-view event for the daily bonus screen. It uses the same reward mapping as the
 * app-gift event: the label follows the reward kind, with bonus count in Value5, coins in Value3
 * and moves in EventValue.
 */
using Scenes.Match3.Bonuses;
using Rewards;

namespace Analytics.Main.Events.DailyRewards
{
    public class DailyBonusScreenViewEvent : MainAnalyticsEvent
    {
        public DailyBonusScreenViewEvent(int dayNumber, IReward reward)
        {
            EventId = "10.6";
            EventName = "app daily bonus";
            EventCategory = "screen view";
            Screen = "daily bonus";

            switch (reward.RewardId)
            {
                case RewardId.Bonuses:
                    // The cast requires the reward to be a CountableReward; any other type throws
                    // InvalidCastException.
                    var b = (CountableReward)reward;
                    // Only Single, Line and Mixer get a label here, while the count is written for
                    // every bonus.
                    switch ((BonusId)b.Params[0])
                    {
                        case BonusId.Single:
                            EventLabel = "one_tile";
                            break;
                        case BonusId.Line:
                            EventLabel = "v_line";
                            break;
                        case BonusId.Mixer:
                            EventLabel = "shuffle";
                            break;
                    }
                    Value5 = b.Count;
                    break;
                case RewardId.Coins:
                    EventLabel = "get coins";
                    Value3 = ((CountableReward)reward).Count;
                    break;
                case RewardId.DailyMoves:
                    EventLabel = "get moves";
                    EventValue = ((CountableReward)reward).Count;
                    break;
                // Scratch tickets carry no amount.
                case RewardId.ScratchLotteryTickets:
                    EventLabel = "get scratch ticket";
                    break;
                default:
                    Log.Info("No implementation for " + reward.RewardId, LogContext.Default);
                    break;
            }
            // Day numbers arrive zero-based, so day 2 is reported as 3.
            Value4 = dayNumber + 1;
        }
    }
}
