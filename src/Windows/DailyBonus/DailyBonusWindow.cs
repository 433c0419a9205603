/*
 * Shows the daily bonus strip and grants the current day's reward. Initialize sets up every node
 * from the controller's current day and sends a view event. Claiming reads the reward, consumes
 * it, advances the stored day, queues the reward, closes the window and then runs the optional
 * callback from the params.
 */
using System;
using System.Collections.Generic;
using DailyBonus;
using PopupWindows;
using Social;
using UnityEngine;
using Zenject;
using Rewards;
using Analytics.Main;

namespace Windows.DailyBonus
{
	public class DailyBonusWindow : BaseWindow
	{
		[Inject] private readonly IDailyBonusController _dailyBonusController;
		
		public GameObject Button;
        [Inject]
        private IPopupWindowsController _popupWindowsController;
        [Inject]
	    private ISocialController _socialController;
        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;
		[Inject] private IRewardsController _rewardsController;

		private DailyBonusWindowParams _params;

		/// <summary>
		/// Nodes set in the scene; each reads the controller's day itself, so the list's order
		/// doesn't matter.
		/// </summary>
		public List<DailyBonusNode> Nodes = new List<DailyBonusNode> ();

		public override void Initialize (BaseWindowParams @params)
		{
			base.Initialize (@params);
			_params = @params as DailyBonusWindowParams;
			UpdateWindow ();
            
            _mainAnalyticsController.SendAppDailyBonusScreenViewEvent();
		}

		public override void OnClose ()
		{
			base.OnClose ();
		}

		private void GetButtonClick ()
        {
            _mainAnalyticsController.SendDailyBonusGift();
            // Read before the day advances, so the reward granted matches the day shown as
            // current.
            var data = _dailyBonusController.GetRewardForCurrentDay();

			_dailyBonusController.ConsumeReward (data);
			_dailyBonusController.IncreaseAndWriteDayAndDate ();

			_rewardsController.AddRewardToQueue (data.Type, data.Count);
			_windowsController.CloseWindow (WindowType.DailyBonus, true, false);
			// The callback runs only on a claim, after the window is closed.
			if (_params.Callback != null)
			{
				_params.Callback ();
			}
		}

		private void UpdateWindow ()
		{
			Nodes.ForEach (c => c.Initialize ());
		}
	}
}
