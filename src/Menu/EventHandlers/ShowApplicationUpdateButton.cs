/*
 * Shows the menu's application-update button when an ApplicationUpdateAvailable event arrives,
 * covering updates reported after MenuController.Initialize ran its own check.
 */
using ApplicationUpdate.Events;
using EventHandlers;

namespace Menu.EventHandlers {
    public class ShowApplicationUpdateButton : IEventHandler<ApplicationUpdateAvailable> {
        readonly IMenuController _menuController;

        #region Mono

        public ShowApplicationUpdateButton(IMenuController menuController) {
            _menuController = menuController;
        }

        #endregion

        public void Handle(ApplicationUpdateAvailable eventMessage) {
            _menuController.ShowApplicationUpdateButton();
        }
    }
}
