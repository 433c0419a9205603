/*
 * Reasons for opening the authorization window, numbered 0 to 5 in order.
 */
namespace Mitaro.TreasureHunters.Windows.Authorization {
	public enum AuthWindowCallReason {
		PlayButton,
		InviteFriendsFromMap,
		WinGame,
		AppTask,
		LivesWindow,
		EndMoves
	}
}
