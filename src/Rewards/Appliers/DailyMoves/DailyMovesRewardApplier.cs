/*
 * Turns on the additional daily moves and marks the daily rewards model dirty. The reward's count
 * is ignored, so a second grant has the same effect as one.
 */
using Models.Roots.Players.Other;
using Models.Roots.Players.Progress.Main;

namespace Rewards.Appliers.DailyMoves
{
    public class DailyMovesRewardApplier : RewardApplier<CountableReward>
    {
        private readonly DailyRewardsModel _dailyRewardsModel;

        public DailyMovesRewardApplier(DailyRewardsModel dailyRewardsModel)
        {
            _dailyRewardsModel = dailyRewardsModel;
        }
        
        protected override void Apply(CountableReward reward)
        {
            _dailyRewardsModel.IsAdditionalMovesAvailable = true;
            _dailyRewardsModel.SetDirty();
        }
    }
}
