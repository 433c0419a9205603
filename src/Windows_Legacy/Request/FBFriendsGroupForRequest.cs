/*
 * Request version of the Facebook friends list that starts with every listed friend selected.
 */
using System.Linq;
using Windows_Legacy.Friends;

namespace Windows_Legacy.Request
{
	public class FBFriendsGroupForRequest : FBFriendsGroup
	{
		public void Initialize(FriendsType friendsType)
		{
			_friendsType = friendsType;
			UpdateScrollPane();
			_selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();
		}
	}
}
