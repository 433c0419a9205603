/*
 * On MenuInitialized, if the social controller reports no login, asks the windows controller to
 * create the Auth window inactive; a logged-in user gets nothing. MenuController publishes that
 * event after subscribing this handler.
 */
using EventHandlers;
using Menu.Events;
using Windows;
using Zenject;

namespace Menu.EventHandlers {
    public class CreateInactiveWindowsWhenMenuInitialized : IEventHandler<MenuInitialized> {
        readonly IWindowsController _windowsController;
        readonly Social.ISocialController _socialController;

        #region Mono

        public CreateInactiveWindowsWhenMenuInitialized(IWindowsController windowsController, Social.ISocialController socialController) {
            _windowsController = windowsController;
            _socialController = socialController;
        }

        #endregion

        public void Handle(MenuInitialized eventMessage) {
            if (!_socialController.IsLogined())
                _windowsController.CreateInactiveWindow(WindowType.Auth);
        }
    }
}
