/*
 * Builds the app-gift event for a claimed daily bonus. The reward kind picks the label and the
 * amount's slot: bonus count to Value5, coins to Value3, daily moves to EventValue.
 */
using Scenes.Match3.Bonuses;
using Rewards;

namespace Analytics.Main.Events.DailyRewards
{
    public class DailyBonusAppGiftEvent : MainAnalyticsEvent
    {
        public DailyBonusAppGiftEvent(int dayNumber, IReward reward)
        {
            EventId = "10.7";
            EventName = "app daily bonus";
            EventCategory = "app gift";
            Screen = "daily bonus";

            switch (reward.RewardId)
            {
                case RewardId.Bonuses:
                    // Bonus, coin and daily-move rewards are cast to CountableReward, so such a
                    // reward of another type throws InvalidCastException.
                    var b = (CountableReward)reward;
                    // Params[0] is read as the BonusId; other bonuses leave EventLabel unset but
                    // still record the count.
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
                // Scratch tickets set only the label, with no amount.
                case RewardId.ScratchLotteryTickets:
                    EventLabel = "get scratch ticket";
                    break;
                default:
                    Log.Info("No implementation for " + reward.RewardId, LogContext.Default);
                    break;
            }
            // dayNumber counts from zero, so day 0 is reported as 1.
            Value4 = dayNumber + 1;
        }
    }
}
