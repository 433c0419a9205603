/*
 * Records the moment the application is paused by passing each pause event on to
 * LevelWinWindowDataController.
 */
using Pause.Events;

namespace Windows.LevelWin.EventHandlers
{
	/// <summary>
	/// Ивент-хэндлер, сохраняет время выхода из приложения
	/// </summary>
	public class OnApplicationPausedEventHandler : IEventHandler<OnApplicationPausedEvent> {

		private readonly LevelWinWindowDataController _levelWinWindowDataController;

		public OnApplicationPausedEventHandler(LevelWinWindowDataController levelWinWindowDataController) {
			_levelWinWindowDataController = levelWinWindowDataController;
		}

		/// <summary>
		/// The event's content is not read; only its arrival matters.
		/// </summary>
		public void Handle(OnApplicationPausedEvent eventMessage) {
			_levelWinWindowDataController.SaveAppPausedTime();
		}

	}

}
