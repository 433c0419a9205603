/*
 * Popup is 0 and Click is 1, then the rest run from 3 to 5, so no member equals 2.
 */
namespace Mitaro.TreasureHunters.Windows.InviteFriends {
	public enum InviteFriendsCallReason {
		Popup, Click, LevelStartWindow = 3, LevelWinWindow, FromEndMovesWindow
	}
}
