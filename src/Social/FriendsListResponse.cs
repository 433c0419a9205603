using System.Collections.Generic;


namespace Social
{
	/// <summary>
	/// Friends list response.
	/// </summary>
	public class FriendsListResponse:BaseResponse
	{
		/// <summary>
		/// Set only on success; stays null on timeout or HTTP error.
		/// </summary>
		public List<SocialProfile> FriendsList;
	}
}
