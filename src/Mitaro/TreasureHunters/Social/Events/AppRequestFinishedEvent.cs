/*
 * Carries the outcome of an app request: a success flag plus the invite data involved; both fields
 * remain publicly writable.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class AppRequestFinishedEvent
	{
		public bool IsSuccess;
		public InviteData InviteData;

		public AppRequestFinishedEvent(bool isSuccess, InviteData inviteData)
		{
			IsSuccess = isSuccess;
			InviteData = inviteData;
		}
	}
}
