/*
 * Decides what a mail button click opens: the no-internet window when the device is offline, the
 * authorization window when no social network is logged in, and the mail window otherwise. The
 * checks run in that order, so being offline always takes precedence. The authorization window
 * receives OnAuthWindowClosed as its close callback, the invite-from-map reason and the last
 * social type from UserDataHolder.
 */
using Events.MapEvents;
using UnityEngine;
using Windows;
using Social;
using Windows.Authorization;


namespace EventHandlers.MapEventHandlers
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
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }

            if (_socialController.GetCurrentType() == SocialNetworkType.None)
            {
                _windowsController.OpenWindow(WindowType.Authorization, new AuthWindowParams(OnAuthWindowClosed,
                    AuthWindowCallReason.InviteFriendsFromMap, UserDataHolder.GetLastSocialType()));
                return;
            }

            _windowsController.OpenWindow(WindowType.Mail);
        }

        /// <summary>
        /// Runs after the authorization window closes. Mail opens only when login succeeded and the
        /// resulting network is not OK; a failed login or an OK login opens nothing. The
        /// reachability check is not repeated here.
        /// </summary>
        private void OnAuthWindowClosed(bool isLogined)
        {
            if (!isLogined || _socialController.GetCurrentType() == SocialNetworkType.OK) return;

            _windowsController.OpenWindow(WindowType.Mail);
        }
    }
}
