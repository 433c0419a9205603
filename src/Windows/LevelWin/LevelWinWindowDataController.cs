/*
 * Keeps the share-toggle opt-out in one shared instance so every win window starts with the user's
 * last choice. TryToResetToggleValueAfterUnpause clears a stored opt-out once more than 15 seconds
 * have passed since SaveAppPausedTime; if no pause time was saved, the default DateTime makes that
 * gap huge and the opt-out is cleared.
 */
using System;

namespace Windows.LevelWin {
	public class LevelWinWindowDataController: Zenject.IInitializable {

		private bool _isUserTurnedOffShareToggle;
		private DateTime _appPausedTime;

		public void Initialize() {
			EventSubscriptions.Add<EventHandlers.OnApplicationPausedEventHandler>();
			EventSubscriptions.Add<EventHandlers.OnApplicationUnpausedEventHandler>();
		}

		public bool IsUserTurnedOffShareToggle {
			get {
				return _isUserTurnedOffShareToggle;
			}
			set {
				_isUserTurnedOffShareToggle = value;
			}
		}

		public void SaveAppPausedTime() {
			_appPausedTime = DateTime.Now;
		}

		public void TryToResetToggleValueAfterUnpause() {
			if (_isUserTurnedOffShareToggle) {
				if ((DateTime.Now - _appPausedTime).TotalSeconds > 15d) {
					_isUserTurnedOffShareToggle = false;
				}
			}
		}
	}
}
