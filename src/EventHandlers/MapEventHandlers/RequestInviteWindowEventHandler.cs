/*
 * Opens the invite-friends window on request, after some checks. With no network reachability, the
 * no-internet window opens instead. When no social account is logged in, the auth window opens
 * with OnAuthWindowClosed as its callback, and only a successful login goes on to the invite
 * window. That callback checks reachability again, because it may have changed while the auth
 * window was open.
 */
using Events;
using Events.MapEvents;
using UnityEngine;
using Windows;
using Social;
using Windows.Authorization;
using Windows.InviteFriends;

namespace EventHandlers.MapEventHandlers
{
    public class RequestInviteWindowEventHandler : IEventHandler<RequestInviteWindowEvent>
    {
        private readonly IWindowsController _windowsController;
        private readonly ISocialController _socialController;

        public RequestInviteWindowEventHandler(IWindowsController windowsController, ISocialController socialController)
        {
            _windowsController = windowsController;
            _socialController = socialController;
        }

        public void Handle(RequestInviteWindowEvent eventMessage)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            if (_socialController.IsLogined() == false)
            {
                _windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.InviteFriendsFromMap, UserDataHolder.GetLastSocialType()));
            }
            else
            {
                _windowsController.OpenWindow(WindowType.InviteFriends, new InviteFriendsWindowParams(null, InviteFriendsCallReason.Click));
            }
        }

        private void OnAuthWindowClosed(bool isLogined)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            // After a login, the invite window opens only when the current social network type is
            // not OK.
            if (isLogined && _socialController.GetCurrentType() != SocialNetworkType.OK)
            {
                _windowsController.OpenWindow(WindowType.InviteFriends, new InviteFriendsWindowParams(null, InviteFriendsCallReason.Click));
            }
        }
    }
}
