/*
 * Carries the action to run once a moves request succeeds.
 */
using System;

namespace Windows.Request
{
	public class MovesRequestGroupParams : BaseRequestGroupParams
	{
		public Action OnFriendsInvited;
		
		public MovesRequestGroupParams(Action onFriendInvited)
		{
			OnFriendsInvited = onFriendInvited;
		}
	}
}
