/*
 * Passes a countable reward's count to LivesManager.AddUnlimitedLivesPeriod; that method decides
 * how the count is interpreted.
 */
using Models.Roots.Players;
using Models.Roots.Players.Scenes.Match3.Moves;
using Modules.Lives;

namespace Rewards.Appliers.UnlimitedLives
{
    public class UnlimitedLivesRewardApplier : RewardApplier<CountableReward>
    {
        private readonly LivesManager _livesManager;

        public UnlimitedLivesRewardApplier(LivesManager livesManager)
        {
            _livesManager = livesManager;
        }
        
        protected override void Apply(CountableReward reward)
        {
            _livesManager.AddUnlimitedLivesPeriod(reward.Count);
        }
    }
}
