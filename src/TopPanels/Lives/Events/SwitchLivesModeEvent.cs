/*
 * Immutable message carrying the lives mode the panel should switch to.
 */
namespace TopPanels.Lives.Events {
	public class SwitchLivesModeEvent {
		public SwitchLivesModeEvent(LivesMode mode) {
			Mode = mode;
		}
		
		public LivesMode Mode { get; private set; }
	}
}
