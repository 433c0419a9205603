/*
 * Reports whether an invite succeeded, along with its invite data; both fields remain publicly
 * writable after construction.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class InviteFinishedEvent
	{
		public bool IsSuccess;
		public InviteData InviteData;

		public InviteFinishedEvent(bool isSuccess, InviteData inviteData)
		{
			IsSuccess = isSuccess;
			InviteData = inviteData;
		}
	}
}
