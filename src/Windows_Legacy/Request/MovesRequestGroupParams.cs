/*
 * Holds the action a moves request group runs after a request succeeds.
 */
using System;

namespace Windows_Legacy.Request
{
	public class MovesRequestGroupParams : BaseRequestGroupParams
	{
		public Action OnFriendsInvited;
		
		public MovesRequestGroupParams(Action onFriendInvited) : base()
		{
			OnFriendsInvited = onFriendInvited;
		}
	}
}
