/*
 * Facebook friend list variant used in request windows.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Windows.Friends;
using Mitaro.TreasureHunters.Social;
using System.Linq;
using Mitaro.TreasureHunters.Windows.Progress;
using DG.Tweening;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Windows.Lives;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Social.Interactions;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class FBFriendsGroupForRequest : FBFriendsGroup
	{
		[Inject] private readonly IWindowsController _windowsController;
	
		public void Initialize(FriendsType friendsType)
		{
			_friendsType = friendsType;

			UpdateScrollPane();
			
			// After the list is built, every listed friend starts selected, so sending without
			// changes targets all of them; the toggle's switch handler is attached afterwards.
			_selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();
			_toggle.OnSwitched = OnToggleSwitched;
		}
	}
}
