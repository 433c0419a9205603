/*
 * On each return from pause, asks LevelWinWindowDataController to reset its toggle value if its
 * own conditions allow it.
 */
using Pause.Events;

namespace Windows.LevelWin.EventHandlers
{
	/// <summary>
	/// Ивент-хэндлер, возврат в приложение после паузы
	/// </summary>
	public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent> {

		private readonly LevelWinWindowDataController _levelWinWindowDataController;

		public OnApplicationUnpausedEventHandler(LevelWinWindowDataController levelWinWindowDataController) {
			_levelWinWindowDataController = levelWinWindowDataController;
		}

		/// <summary>
		/// The event's content is not read.
		/// </summary>
		public void Handle(OnApplicationUnpausedEvent eventMessage) {
			_levelWinWindowDataController.TryToResetToggleValueAfterUnpause();
		}

	}

}
