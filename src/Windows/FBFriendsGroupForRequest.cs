/*
 * Friends list for the request window. It sets the friend type and rebuilds the list, then
 * preselects the uid of every friend GetFriends returns and hooks the toggle to OnToggleSwitched.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace Windows {
    public class FBFriendsGroupForRequest : FBFriendsGroup
    {
        [Inject] private readonly IWindowsController _windowsController;

        public void Initialize(FriendsType friendsType) {
            _friendsType = friendsType;
            UpdateScrollPane();
            _selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();
            _toggle.OnSwitched = OnToggleSwitched;
        }
    }
}
