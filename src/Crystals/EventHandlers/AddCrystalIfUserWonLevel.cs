/*
 * Grants one crystal when the player wins a MetaworldV2 level whose result is flagged IsFirstWin.
 * It raises the stored count, queues a crystal reward entry and reports the gain to analytics.
 */
using Analytics.Main;
using Game;
using Game.Task.Events;
using Rewards;

namespace Crystals.EventHandlers
{
	public class AddCrystalIfUserWonLevel : IEventHandler<UserWonLevel>
	{
		private readonly ICrystalsController _crystalsController;
		private readonly IRewardsController _rewardsController;
		private readonly IMainAnalyticsController _mainAnalyticsController;

		public AddCrystalIfUserWonLevel(ICrystalsController crystalsController, IRewardsController rewardsController, IMainAnalyticsController mainAnalyticsController)
		{
			_crystalsController = crystalsController;
			_rewardsController = rewardsController;
			_mainAnalyticsController = mainAnalyticsController;
		}

		public void Handle(UserWonLevel eventMessage)
		{
			// Both conditions must hold; any other level type, or a win without IsFirstWin, gives
			// nothing.
			if (eventMessage.LevelType == LevelType.MetaworldV2 && eventMessage.EndBattleResult.IsFirstWin)
			{
				_crystalsController.IncreaseCrystalsCount(1);
				_rewardsController.AddRewardToQueue(RewardType.Crystals, 1);
				// Analytics receives Level + 1, so Level 4 is sent as 5.
				_mainAnalyticsController.SendGetCrystalsEvent(CrystalsSource.WinLevel, 1, eventMessage.Level + 1);
			}
		}
	}
}
