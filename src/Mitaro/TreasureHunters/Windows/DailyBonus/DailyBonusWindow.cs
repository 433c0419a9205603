/*
 * Daily bonus popup. Initialize lays out every day node, and the claim button grants the current
 * day's reward, advances the stored day and closes the window.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.DailyBonus;
using Mitaro.TreasureHunters.PopupWindows;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.DailyBonus
{
    public class DailyBonusWindow : BaseWindow
    {
        #region Inject

        [Inject] private readonly IDailyBonusController _dailyBonusController;

        #endregion

        public List<DailyBonusNode> Nodes = new List<DailyBonusNode>();

        public GameObject Button;

        #region Inject

        [Inject] private IPopupWindowsController _popupWindowsController;
        [Inject] private ISocialController _socialController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private Rewards.IRewardsController _rewardsController;

        #endregion

        private DailyBonusWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as DailyBonusWindowParams;
            UpdateWindow();
            _mainAnalyticsController.SendAppDailyBonusScreenViewEvent();
        }
        
        public override void OnClose()
        {
            base.OnClose();
        }

        /// <summary>
        /// Order matters: the reward is read before IncreaseAndWriteDayAndDate advances the day, so
        /// the granted reward is today's. It is consumed, then queued with its type and count; the
        /// caller's callback, if any, runs after the window is closed.
        /// </summary>
        private void GetButtonClick()
        {
            _mainAnalyticsController.SendDailyBonusGift();
            DailyBonusRewardData data = _dailyBonusController.GetRewardForCurrentDay();
            _dailyBonusController.ConsumeReward(data);
            _dailyBonusController.IncreaseAndWriteDayAndDate();
            _rewardsController.AddRewardToQueue(data.Type, data.Count);
            _windowsController.CloseWindow(WindowType.DailyBonus, true, false);
            if (_params.Callback != null)
            {
                _params.Callback.Invoke();
            }
        }

        private void UpdateWindow()
        {
            // Each node reads the current day itself, so the nodes reflect the controller state at
            // the moment the window opens.
            Nodes.ForEach(c => c.Initialize());
        }
    }
}
