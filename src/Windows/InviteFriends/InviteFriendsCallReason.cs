/*
 * Lists invite-friends triggers; the value 2 is unused because LevelStartWindow is fixed at 3.
 */
namespace Windows.InviteFriends
{
	public enum InviteFriendsCallReason
	{
		Popup,
		Click,
		LevelStartWindow = 3,
		LevelWinWindow,
		FromEndMovesWindow
	}
}
