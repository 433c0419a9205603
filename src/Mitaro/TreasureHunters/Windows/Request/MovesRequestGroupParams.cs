using System;

namespace Mitaro.TreasureHunters.Windows.Request
{
	/// <summary>
	/// Carries the action run when a moves request succeeds.
	/// </summary>
	public class MovesRequestGroupParams : Mitaro.TreasureHunters.Windows.Request.BaseRequestGroupParams
	{
		public Action OnFriendsInvited;

		public MovesRequestGroupParams(Action onFriendInvited) : base()
		{
			OnFriendsInvited = onFriendInvited;
		}
	}
}
