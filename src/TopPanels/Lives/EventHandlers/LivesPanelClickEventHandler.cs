/*
 * Opens the lives window with the lives-button reason when the panel click event arrives; the
 * panel publishes that event only while fewer than five lives are shown.
 */
using TopPanels.Lives.Events;
using Windows;
using Windows.Lives;

namespace TopPanels.Lives.EventHandlers {
	public class LivesPanelClickEventHandler : IEventHandler<LivesPanelClickEvent> {
		private readonly IWindowsController _windowsController;
		
		public LivesPanelClickEventHandler(IWindowsController windowsController) {
			_windowsController = windowsController;
		}

		public void Handle(LivesPanelClickEvent eventMessage) {
			_windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.LivesButtonClick));
		}
	}
}
