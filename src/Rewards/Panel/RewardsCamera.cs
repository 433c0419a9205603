/*
 * Keeps the rewards camera active only while the rewards panel is shown. The camera starts
 * inactive, turns on when RewardsPanelStartedShow fires, and turns off when RewardsPanelsHided
 * fires.
 */
using Modules.Statuses.Signals;
using Rewards.Panel.Signals;
using UnityEngine;
using Utils;
using Zenject;

namespace Rewards.Panel
{
    public class RewardsCamera : MonoBeh
    {
        [Inject] private RewardsPanelStartedShow _rewardsPanelStartedShow;
        [Inject] private RewardsPanelsHided _rewardsPanelsHided;
        
        protected override void Initialize()
        {
            base.Initialize();
            
            _rewardsPanelStartedShow += OnRewardsPanelStartedShow;
            _rewardsPanelsHided+= OnRewardsPanelsHided;

            SetActive(false);
        }

        protected override void Dispose()
        {
            base.Dispose();
            
            // Unsubscribes both handlers so later signals do not toggle a disposed camera.
            _rewardsPanelStartedShow -= OnRewardsPanelStartedShow;
            _rewardsPanelsHided -= OnRewardsPanelsHided;
        }

        private void OnRewardsPanelStartedShow()
        {
            SetActive(true);
        }

        private void OnRewardsPanelsHided()
        {
            SetActive(false);
        }
    }
}
