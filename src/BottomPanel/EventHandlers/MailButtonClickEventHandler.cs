/*
 * On a mail-button click, asks the social controller to check authorization, giving the
 * InviteFriendsFromMap reason. The Mail window is opened from the callback.
 */
using Windows;
using Social;
using BottomPanel.Events;
using Windows.Authorization;


namespace BottomPanel.EventHandlers
{
    public class MailButtonClickEventHandler : IEventHandler<MailButtonClickEvent>
    {
        private readonly IWindowsController _windowsController;
        private readonly ISocialController _socialController;

        public MailButtonClickEventHandler(IWindowsController windowsController, ISocialController socialController)
        {
            _windowsController = windowsController;
            _socialController = socialController;
        }

        public void Handle(MailButtonClickEvent eventMessage)
        {
            _socialController.CheckAuthAndLoginIfOffline(OnAuthWindowClosed, AuthWindowCallReason.InviteFriendsFromMap);
        }

        private void OnAuthWindowClosed(bool isLogined)
        {
            // The window opens only after a successful login on a network other than OK; a failed
            // login or the OK network ends here.
            if (!isLogined || _socialController.GetCurrentType() == SocialNetworkType.OK)
            {
                return;
            }
            _windowsController.OpenWindow(WindowType.Mail);
        }
    }
}
