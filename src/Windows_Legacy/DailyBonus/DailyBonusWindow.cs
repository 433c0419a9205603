/*
 * Shows the daily bonus track and lets the player claim today's reward. Initialize sets up every
 * node in Nodes and sends a screen-view event. The claim button sends an analytics event, consumes
 * the reward, advances and saves the day, queues the reward for display, closes the window and
 * then runs the optional callback.
 */
using System;
using System.Collections.Generic;
using Analytics_Legacy.Main;
using DailyBonus;
using Social_Legacy;
using Zenject;

namespace Windows_Legacy.DailyBonus
{
    public class DailyBonusWindow : BaseWindow
    {
        [Inject]
        private readonly IDailyBonusController _dailyBonusController;
        [Inject]
        private PopupWindows.IPopupWindowsController _popupWindowsController;
        [Inject]
        private ISocialController _socialController;
        [Inject] 
        private IMainAnalyticsController _mainAnalyticsController;
        [Inject]
        private Rewards_Legacy.IRewardsController _rewardsController;

        /// <summary>
        /// Each node reads its own state from the controller, so the window only needs to call
        /// Initialize on every node.
        /// </summary>
        public List<DailyBonusNode> Nodes = new List<DailyBonusNode>();
        public UnityEngine.GameObject Button;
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
        
        private void GetButtonClick()
        {
            _mainAnalyticsController.SendDailyBonusGift();

            // The reward is read before the day is advanced, and that same reward object is then
            // consumed and queued.
            var reward = _dailyBonusController.GetRewardForCurrentDay();
            _dailyBonusController.ConsumeReward(reward);
            _dailyBonusController.IncreaseAndWriteDayAndDate();
            _rewardsController.AddRewardToQueue(reward.Type, reward.Count);
            
            // The window closes before the callback runs, so the callback's work happens with this
            // window already gone.
            WindowsManager.CloseWindow(WindowType.DailyBonus, true);

            if (_params.Callback != null)
            {
                _params.Callback();       
            }
        }
        
        private void UpdateWindow()
        {
            Nodes.ForEach(c => c.Initialize());
        }
    }
}
