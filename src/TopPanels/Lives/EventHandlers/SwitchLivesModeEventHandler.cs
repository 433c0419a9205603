/*
 * Forwards a mode-switch event to the injected lives panel, which stores the mode and redraws
 * itself.
 */
using TopPanels.Lives.Events;

namespace TopPanels.Lives.EventHandlers {
	public class SwitchLivesModeEventHandler : IEventHandler<SwitchLivesModeEvent> {
		private readonly LivesPanelController _livesController;
		
		public SwitchLivesModeEventHandler(LivesPanelController livesController) {
			_livesController = livesController;
		}
		
		public void Handle(SwitchLivesModeEvent eventMessage) {
			_livesController.SwitchMode(eventMessage.Mode);
		}
	}
}
