/*
 * Carries the fetched app friends; the field holds the caller's list reference rather than a copy.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Social.Events
{
	public class GetAppFriendsFinishedEvent
	{
		public List<SocialProfile> AppFriends;

		public GetAppFriendsFinishedEvent(List<SocialProfile> appFriends)
		{
			AppFriends = appFriends;
		}
	}
}
