/*
 * Keeps a saved queue of rewards to show and plays them one at a time through the rewards panel.
 * AddRewardToQueue appends an entry and saves. A coroutine started in Initialize polls the queue,
 * removes and saves the head, shows it, and waits for the panel's callback before taking the next.
 * Showing an entry grants nothing; ConsumeRewards is the separate path that adds coins, bonuses
 * and unlimited-lives time.
 */
using Bonuses;
using Coins;
using Lives;
using Rewards.Panel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Currency;

namespace Rewards
{
    public class RewardsController : IRewardsController, IInitializable
    {
        private readonly IBonusesController _bonusesController;
        private readonly ICoinsController _coinsController;
        private readonly RewardsPanel _rewardsPanel;
        private readonly RewardsView _view;
        private readonly PlayerPrefsDataHolder<RewardsData> _dataHolder;
        private readonly ILivesController _livesController;

        public RewardsController(IBonusesController bonusesController, ICoinsController coinsController, RewardsPanel rewardsPanel, RewardsView view, PlayerPrefsDataHolder<RewardsData> dataHolder, ILivesController livesController)
        {
            _bonusesController = bonusesController;
            _coinsController = coinsController;
            _rewardsPanel = rewardsPanel;
            _view = view;
            _dataHolder = dataHolder;
            _livesController = livesController;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.GiveRewardForFirstLogin>();
            EventSubscriptions.Add<EventHandlers.OnPurchaseSuccededEventHandler>();
            EventSubscriptions.Add<EventHandlers.ShowRewardForLivesFromFriends>();

            // The view's anchor follows the tk2d camera, and the panel is parented under the view
            // so it moves with it.
            _view.Anchor.AnchorCamera = Finder.Find<tk2dCamera>().GetComponent<Camera>();
            _rewardsPanel.transform.parent = _view.transform;
            // Must run before the queue coroutine starts, because it caches the panel's transform
            // and places the panel in its hidden position.
            _rewardsPanel.Initialize();

            // The controller is not a MonoBehaviour, so the coroutine runs on the view.
            _view.StartCoroutine(RewardsQueueCoroutine());
        }
        
        public void AddRewardToQueue(RewardType rewardType, int count)
        {
            // Zero-count rewards are never queued, so callers can pass table values that may be
            // zero.
            if (count == 0)
            {
                return;
            }
            
            _dataHolder.Data.RewardsQueue.Add(new RewardData(rewardType, count));
            // Saving on each add keeps queued rewards across restarts.
            _dataHolder.WriteData();
        }

        public void AddRewardsToQueue(Dictionary<RewardType, int> rewards)
        {
            foreach (KeyValuePair<RewardType, int> pair in rewards)
            {
                AddRewardToQueue(pair.Key, pair.Value);
            }
        }

        public void ConsumeRewards(Dictionary<RewardType, int> rewards)
        {
            foreach (KeyValuePair<RewardType, int> reward in rewards)
            {
                if (reward.Value == 0)
                {
                    continue;
                }
                
                switch (reward.Key)
                {
                    case RewardType.Coins:
                        _coinsController.IncreaseCoinsCount(reward.Value);
                        break;

                    case RewardType.SingleBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Single, reward.Value);
                        break;
					
                    case RewardType.LineBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Line, reward.Value);
                        break;
					
                    case RewardType.MixerBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Mixer, reward.Value);
                        break;
					
                    case RewardType.CrossLinesBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.CrossLines, reward.Value);
                        break;
					
                    case RewardType.RhombusBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Rhombus, reward.Value);
                        break;

                    case RewardType.UnlimitedLives:
                        // The amount is multiplied by 3600 before being passed on; for example, a
                        // value of 2 becomes 7200.
                        _livesController.AddUnlimitedLivesPeriod(reward.Value  * 3600);
                        break;
					
                    // MetaworldLevel, and any type not listed, grants nothing here.
                    case RewardType.MetaworldLevel:
						break;
                }
            }
        }

        private IEnumerator RewardsQueueCoroutine()
        {
            while (true)
            {
                // While the queue is empty, it is checked every 0.2 seconds.
                if (_dataHolder.Data.RewardsQueue.Count == 0)
                {
                    yield return new WaitForSeconds(0.2f);
                    continue;
                }

                RewardData rewardData = _dataHolder.Data.RewardsQueue[0];
                // The head is removed and saved before display, so an entry interrupted
                // mid-display is not shown again after a restart.
                _dataHolder.Data.RewardsQueue.RemoveAt(0);
                _dataHolder.WriteData();

                bool isPanelVisible = true;

                // The callback clears the local flag once the panel has hidden itself.
                _rewardsPanel.Show(rewardData, () => { isPanelVisible = false; });

                while (isPanelVisible)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
