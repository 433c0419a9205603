/*
 * Rechecks the daily bonus when the app resumes, so a missed day during the pause resets the
 * streak without a restart.
 */
using Pause.Events;

namespace DailyBonus.EventHandlers
{
	public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>
	{
		private readonly IDailyBonusController _dailyBonusController;

		public OnApplicationUnpausedEventHandler(IDailyBonusController dailyBonusController)
		{
			_dailyBonusController = dailyBonusController;
		}

		public void Handle(OnApplicationUnpausedEvent eventMessage)
		{
			_dailyBonusController.UpdateSavedData();
		}
	}
}
