/*
 * Handles the unpause event by having UserDataHolder refresh its data after a pause.
 */
using Pause.Events;

namespace EventHandlers.User {
	public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>{
		public void Handle(OnApplicationUnpausedEvent eventMessage) {
			UserDataHolder.RefreshDataAfterUnpause();
		}
	}
}
