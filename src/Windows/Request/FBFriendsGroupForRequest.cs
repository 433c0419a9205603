/*
 * Facebook friend list for request windows: it starts with every listed friend selected and hooks
 * the toggle to OnToggleSwitched.
 */
using System.Linq;
using Windows.Friends;
using Zenject;

namespace Windows.Request
{
	public class FBFriendsGroupForRequest : FBFriendsGroup
	{
		[Inject] private readonly IWindowsController _windowsController;

		public void Initialize(FriendsType friendsType)
		{
			_friendsType = friendsType;
			UpdateScrollPane();
			_selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();
			_toggle.OnSwitched = OnToggleSwitched;
		}
	}
}
