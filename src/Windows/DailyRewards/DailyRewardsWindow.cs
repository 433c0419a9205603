/*
 * Shows the daily reward calendar and grants the current day's reward. Setup configures each Day
 * view from its list index and the params' day number, then reports a screen view with the model's
 * current day and its reward. The take button grants the reward through the rewarder, reports the
 * claim, closes the window and then runs OnClose.
 */
using Analytics;
using Analytics.Main.Events.DailyRewards;
using DailyRewards;
using Models.Roots.Players.Other;
using Rewards;
using Utils.Extensions;
using Windows.DailyRewards.Days;
using Zenject;

namespace Windows.DailyRewards
{
    public class DailyRewardsWindow : ParameterizedWindow<DailyRewardsWindowParams>
    {
        #region InjectFields

        [Inject] private readonly DailyRewarder _dailyRewarder = default;
        [Inject] private readonly IAnalyticsSender _analyticsSender = default;
        [Inject] private readonly DailyRewardsModel _dailyRewardsModel = default;

        #endregion

        #region UnityFields

        [UnityEngine.SerializeField] private tk2dUIItem _takeButtonUiItem = default;
        [UnityEngine.SerializeField] private System.Collections.Generic.List<Day> _days = new System.Collections.Generic.List<Day>();

        #endregion

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _takeButtonUiItem.OnClick += OnTakeButtonClick;

            for (var i = 0; i < _days.Count; i++)
            {
                _days[i].Setup(i, _params.DayNumber);
            }

            // Copied into locals so the event lambda reports these values even if it runs later.
            var dayNumber = _dailyRewardsModel.CurrentDailyBonusDay;
            var reward = DailyRewardsConstants.Rewards[_dailyRewardsModel.CurrentDailyBonusDay];
            _analyticsSender.SendEventAsync(() => new DailyBonusScreenViewEvent(dayNumber, reward));
        }

        public override void Teardown()
        {
            base.Teardown();
            _takeButtonUiItem.OnClick -= OnTakeButtonClick;
        }

        private void OnTakeButtonClick()
        {
            // Read before GiveRewardAndIncreaseDay, so the event describes the claimed day and not
            // the one after it.
            var dayNumber = _dailyRewardsModel.CurrentDailyBonusDay;
            var reward = DailyRewardsConstants.Rewards[_dailyRewardsModel.CurrentDailyBonusDay];
            _dailyRewarder.GiveRewardAndIncreaseDay();
            _analyticsSender.SendEventAsync(() => new DailyBonusAppGiftEvent(dayNumber, reward));
            CloseThisWindow().Then(_params.OnClose);
        }
    }
}
