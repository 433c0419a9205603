/*
 * Handles the bottom panel's invite click by passing OnAuthWindowClosed to the social controller's
 * authorization check with an invite-from-map reason. When that check reports back, the
 * invite-friends window opens only for a logged-in player on a network other than OK.
 */
using BottomPanel.Events;
using Windows;
using Windows.Authorization;
using Windows.InviteFriends;

namespace BottomPanel.EventHandlers
{
  public class InviteButtonClickEventHandler : IEventHandler<InviteButtonClickEvent>
  {
    private readonly IWindowsController _windowsController;
    private readonly Social.ISocialController _socialController;

    public InviteButtonClickEventHandler(IWindowsController windowsController, Social.ISocialController socialController)
    {
      _windowsController = windowsController;
      _socialController = socialController;
    }

    public void Handle(InviteButtonClickEvent eventMessage)
    {
      _socialController.CheckAuthAndLoginIfOffline(OnAuthWindowClosed, AuthWindowCallReason.InviteFriendsFromMap);
    }

    private void OnAuthWindowClosed(bool isLogined)
    {
      // A failed login and the OK network both end here without opening any window.
      if (!isLogined || _socialController.GetCurrentType() == Social.SocialNetworkType.OK)
        return;

      _windowsController.OpenWindow(WindowType.InviteFriends, new InviteFriendsWindowParams(null, InviteFriendsCallReason.Click));
    }
  }
}
