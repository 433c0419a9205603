/*
 * Reasons the auth window is called, with PlayButton as 0 and the default.
 */
using UnityEngine;

namespace Windows_Legacy.Authorization
{
	public enum AuthWindowCallReason
	{
		PlayButton,
		InviteFriendsFromMap,
		WinGame,
		AppTask,
		LivesWindow,
		EndMoves
	}
}
