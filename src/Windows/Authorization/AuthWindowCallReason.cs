/*
 * Lists the six reasons an auth window can be requested, PlayButton first.
 */
namespace Windows.Authorization
{
	public enum AuthWindowCallReason
	{
		PlayButton,
		InviteFriendsFromMap,
		WinGame,
		AppTask,
		LivesWindow,
		EndMoves,
	}
}
