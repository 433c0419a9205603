using System;
using Models.Roots.Players.Other;
using Rewards;

// Gives the day's daily reward and moves the cycle on (no file of the project held it), written from its caller,
// DailyRewardsWindow, as the primary's DailyBonusController does it: the day wraps after the last one, and the
// stamp of today marks the reward as taken.
namespace DailyRewards
{
    public class DailyRewarder
    {
        private readonly Rewarder _rewarder;
        private readonly DailyRewardsModel _dailyRewardsModel;

        public DailyRewarder(Rewarder rewarder, DailyRewardsModel dailyRewardsModel)
        {
            _rewarder = rewarder;
            _dailyRewardsModel = dailyRewardsModel;
        }

        public void GiveRewardAndIncreaseDay()
        {
            _rewarder.GiveReward(DailyRewardsConstants.Rewards[_dailyRewardsModel.CurrentDailyBonusDay]);

            _dailyRewardsModel.CurrentDailyBonusDay =
                (_dailyRewardsModel.CurrentDailyBonusDay + 1) % DailyRewardsConstants.Rewards.Count;
            _dailyRewardsModel.LastRewardStamp = DateTime.Now;
            _dailyRewardsModel.SetDirty();
        }
    }
}
