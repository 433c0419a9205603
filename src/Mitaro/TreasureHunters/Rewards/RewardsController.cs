/*
 * Keeps a persisted queue of rewards to display, shows them one at a time in the RewardsPanel, and
 * separately grants rewards to the coin, bonus and lives controllers. AddRewardToQueue and
 * AddRewardsToQueue append entries and save them at once. RewardsQueueCoroutine is started from
 * Initialize on the view. It polls the queue, removes and saves the head entry, shows it, and
 * waits for the panel's callback before taking the next one. Queued entries are only displayed
 * here, and granting happens only through ConsumeRewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Rewards.EventHandlers;
using Mitaro.TreasureHunters.Rewards.Panel;
using Mitaro.TreasureHunters.Shop;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Rewards
{
    public class RewardsController : IRewardsController, IInitializable
    {
        private readonly IBonusesController _bonusesController;
        private readonly ICoinsController _coinsController;
        private readonly ILivesController _livesController;
        private readonly RewardsPanel _rewardsPanel;
        
        private readonly RewardsView _view;
        private readonly PlayerPrefsDataHolder<RewardsData> _dataHolder;

        public RewardsController(IBonusesController bonusesController, ICoinsController coinsController, RewardsPanel rewardsPanel,
            RewardsView view, PlayerPrefsDataHolder<RewardsData> dataHolder, ILivesController livesController)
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
            // Registers the handlers that feed the queue. The panel is then parented to the
            // anchored view and set to its hidden position before the queue loop can show
            // anything.
            EventSubscriptions.Add<GiveRewardForFirstLogin>();
            EventSubscriptions.Add<OnPurchaseSuccededEventHandler>();
            EventSubscriptions.Add<ShowRewardForLivesFromFriends>();
            _view.Anchor.AnchorCamera = Finder.Find<tk2dCamera>().GetComponent<Camera>();
            _rewardsPanel.transform.parent = _view.transform;
            _rewardsPanel.Initialize();
            
            // The controller is not a MonoBehaviour, so the loop runs on the view as its coroutine
            // host.
            _view.StartCoroutine(RewardsQueueCoroutine());
        }

        public void AddRewardToQueue(RewardType rewardType, int count)
        {
            // Zero counts are dropped, while negative and repeated entries are queued as given.
            if (count == 0)
                return;
            
            _dataHolder.Data.RewardsQueue.Add(new RewardData(rewardType, count));
            _dataHolder.WriteData();
        }

        public void AddRewardsToQueue(Dictionary<RewardType, int> rewards)
        {
            foreach (var pair in rewards)
            {
                AddRewardToQueue(pair.Key, pair.Value);
            }
        }

        public void ConsumeRewards(Dictionary<RewardType, int> rewards)
        {
            foreach (var pair in rewards)
            {
                // Zero amounts are skipped, and types without a case, as well as MetaworldLevel,
                // change nothing.
                if (pair.Value == 0) continue;
                switch (pair.Key)
                {
                    case RewardType.Coins:
                        _coinsController.IncreaseCoinsCount(pair.Value);
                        break;
                    case RewardType.SingleBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Single, pair.Value);
                        break;
                    case RewardType.LineBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Line, pair.Value);
                        break;
                    case RewardType.MixerBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Mixer, pair.Value);
                        break;
                    case RewardType.CrossLinesBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.CrossLines, pair.Value);
                        break;
                    case RewardType.RhombusBonus:
                        _bonusesController.IncreaseBonusCount(BonusType.Rhombus, pair.Value);
                        break;
                    case RewardType.UnlimitedLives:
                        // The count is multiplied by 3600 before it is passed on, so a count of 2
                        // becomes 7200.
                        _livesController.AddUnlimitedLivesPeriod(pair.Value * 3600);
                        break;
                    case RewardType.MetaworldLevel:
                        break;
                }
            }
        }

        private IEnumerator RewardsQueueCoroutine()
        {
            while (true)
            {
                if (_dataHolder.Data.RewardsQueue.Count == 0)
                {
                    yield return new WaitForSeconds(0.2f);
                    continue;
                }

                var rewardData = _dataHolder.Data.RewardsQueue[0];
                // The entry is removed and saved before it is shown, so a reward interrupted
                // mid-display is not shown again after a restart.
                _dataHolder.Data.RewardsQueue.RemoveAt(0);
                _dataHolder.WriteData();

                var isPanelVisible = true;
                
                // The callback clears this local flag when HideCoroutine ends. Checking it every
                // frame keeps a second panel from starting while one is still up.
                _rewardsPanel.Show(rewardData, () => isPanelVisible = false);
                while (isPanelVisible)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
