/*
 * Why the invite window opened: Classic (0) or Match3StartOrWin (1).
 */
namespace Windows.InviteFriends
{
	public enum CallReason
	{
		Classic,
		Match3StartOrWin
	}
}
