/*
 * Builds the app-gift event for a developers reward, recording coins as a coin operation and
 * unlimited lives as the event value.
 */
using Rewards;

namespace Analytics.Main.Events.Developers
{
    public class DevelopersRewardEvent : MainAnalyticsEvent
    {
        public DevelopersRewardEvent(IReward reward)
        {
            EventId = "10.66";
            EventName = "developers reward";
            EventCategory = "app gift";

            // The cast runs before the switch, so any reward that is not a CountableReward throws,
            // even one that would reach the default case.
            var countableReward = (CountableReward)reward;

            switch (reward.RewardId)
            {
                case RewardId.Coins:
                    EventLabel = "coins";
                    CoinOperations = countableReward.Count;
                    break;
                case RewardId.UnlimitedLives:
                    EventLabel = "unlim";
                    EventValue = countableReward.Count;
                    break;
                default:
                    Log.Info("No implementation for " + reward.RewardId, LogContext.Default);
                    break;
            }
            Screen = "appstart";
        }
    }
}
