/*
 * Adds a countable reward's count straight to LivesCount, with no limit applied here.
 */
using Models.Roots.Players;
using Models.Roots.Players.Resources.Lives;

namespace Rewards.Appliers.Lives
{
    public class LivesRewardApplier : RewardApplier<CountableReward>
    {
        private readonly LivesModel _livesModel;

        public LivesRewardApplier(LivesModel livesModel)
        {
            _livesModel = livesModel;
        }
        
        protected override void Apply(CountableReward reward)
        {
            _livesModel.LivesCount += reward.Count;
        }
    }
}
