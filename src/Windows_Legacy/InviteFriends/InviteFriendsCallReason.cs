/*
 * Codes why the invite-friends window is opened, using fixed values that skip 2.
 */
namespace Windows_Legacy.InviteFriends
{
    public enum InviteFriendsCallReason
    {
        Popup = 0,
        Click = 1,
        LevelStartWindow = 3,
        LevelWinWindow = 4,
        FromEndMovesWindow = 5
    }
}
