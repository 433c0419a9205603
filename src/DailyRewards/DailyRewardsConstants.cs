using System.Collections.Generic;
using Rewards;
using Scenes.Match3.Bonuses;

// The daily rewards, one a day of the seven-day cycle (no file of the project held them), read by
// DailyRewardsWindow and DailyRewarder at the model's CurrentDailyBonusDay. The days follow the primary's
// DailyBonusController table, in the rewrite's reward kinds.
namespace DailyRewards
{
    public static class DailyRewardsConstants
    {
        public static readonly List<IReward> Rewards = new List<IReward>
        {
            new CountableReward(RewardId.Coins, 10),
            new CountableReward(RewardId.DailyMoves, 3),
            new CountableReward(RewardId.Bonuses, 1, BonusId.Mixer),
            new CountableReward(RewardId.ScratchLotteryTickets, 1),
            new CountableReward(RewardId.Bonuses, 1, BonusId.Single),
            new CountableReward(RewardId.Bonuses, 1, BonusId.Line),
            new CountableReward(RewardId.Coins, 100)
        };
    }
}
