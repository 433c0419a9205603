/*
 * Daily bonus window. Opening it refreshes every reward node and sends a view event. The claim
 * button takes today's reward, credits it and advances the stored day, then replaces this window
 * with a reward window that carries the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class DailyBonusWindow : BaseWindow
    {
        [Inject] private readonly IDailyBonusController _dailyBonusController;
        [Inject] private IPopupWindowsController _popupWindowsController;
        [Inject] private ISocialController _socialController;
        [Inject] private IAnalyticsController _analyticsController;

        public List<DailyBonusNode> Nodes = new List<DailyBonusNode>();
        public GameObject Button;
        
        private DailyBonusWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as DailyBonusWindowParams;
            
            UpdateWindow();
            
            _analyticsController.SendAppDailyBonusScreenViewEvent();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void GetButtonClick()
        {
            _analyticsController.SendDailyBonusGift();
            // The reward is read before IncreaseAndWriteDayAndDate, so it is the current day's
            // reward and not the next day's.
            var rewardForCurrentDay = _dailyBonusController.GetRewardForCurrentDay();
            UserDataHolder.ConsumeDailyBonusReward(rewardForCurrentDay);
                    
            _dailyBonusController.IncreaseAndWriteDayAndDate();
            
            // The caller's callback is handed to the reward window instead of being invoked here.
            _windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(rewardForCurrentDay.Type, rewardForCurrentDay.Count, _params.Callback));
            _windowsController.CloseWindow(WindowType.DailyBonus);
        }

        private void UpdateWindow()
        {
            Nodes.ForEach(c => { c.Initialize(); });
        }
    }
}
