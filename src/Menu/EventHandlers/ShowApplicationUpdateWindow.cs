/*
 * Opens the application update window from the menu's update button, sending the update-label
 * click to analytics first.
 */
using Analytics.Main;
using ApplicationUpdate;
using EventHandlers;
using Menu.Events;
using Windows;
using Windows.ApplicationUpdate;

namespace Menu.EventHandlers {
    public class ShowApplicationUpdateWindow : IEventHandler<ApplicationUpdateButtonClicked> {
        readonly IWindowsController _windowsController;
        readonly IApplicationUpdateController _applicationUpdateController;
        readonly IMainAnalyticsController _mainAnalyticsController;

        #region Mono

        public ShowApplicationUpdateWindow(IWindowsController windowsController, IApplicationUpdateController applicationUpdateController, IMainAnalyticsController mainAnalyticsController) {
            _windowsController = windowsController;
            _applicationUpdateController = applicationUpdateController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        #endregion

        public void Handle(ApplicationUpdateButtonClicked eventMessage) {
            _mainAnalyticsController.SendUpdateLableClick();
            // Passes no close callback, unlike the map flow, which chains the daily bonus after
            // this window; the FromMenuWindow reason marks where it was opened.
            _windowsController.OpenWindow(WindowType.ApplicationUpdate, new ApplicationUpdateWindowParams(ApplicationUpdateCallReason.FromMenuWindow, null));
        }
    }
}
