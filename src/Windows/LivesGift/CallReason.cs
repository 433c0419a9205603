/*
 * Has the same two values as the InviteFriends CallReason but is a distinct type.
 */
namespace Windows.LivesGift
{
	public enum CallReason
	{
		Classic,
		Match3StartOrWin
	}
}
