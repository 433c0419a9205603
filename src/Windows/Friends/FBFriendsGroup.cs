/*
 * Manages the Facebook friend picker: a filtered friend list, a set of selected uids, and a
 * select-all toggle. GetFriends gets app or invitable friends, drops those already invited, and
 * filters them by the search text. UpdateScrollPane rebuilds the pane and keeps the selection
 * within the listed friends. Slot clicks and the toggle keep the selection list and the toggle
 * state in step. Callers read or replace the invited and selected lists through the public
 * properties.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics.Main;
using Core;
using Social;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Windows.Friends
{
    public class FBFriendsGroup : MonoBehaviour
    {
        [Inject] protected readonly ISocialController _socialController;
        [Inject] protected readonly IMainAnalyticsController _mainAnalyticsController;
        
        [SerializeField] protected FriendsScrollPaneVerticalForPairs _scrollPane;

        [SerializeField] protected InputField _inputField;
        [SerializeField] protected Toggle _toggle;

        // в этом списке хранятся отправленные приглашения это значит, что там храняться все id на которые
        // отправлены приглашения
        protected List<string> _invitedFriends = new List<string>();

        // в этом списке хранятся выбранные друзья это значит, что там храняться все id выбранных френдов
        protected List<string> _selectedFriends = new List<string>();

        /// <summary>
        /// Decides which friend source GetFriends uses, and it is never set here.
        /// </summary>
        protected FriendsType _friendsType;
        
        public List<string> SelectedFriends
        {
            get => _selectedFriends;
            set => _selectedFriends = value;
        }

        public List<string> InvitedFriends
        {
            get => _invitedFriends;
            set => _invitedFriends = value;
        }

        public void UpdateScrollPane()
        {
            var friends = GetFriends();

            // Drops selected uids that are no longer listed, for example after a search or an
            // invite, so the counts below stay comparable.
            _selectedFriends = _selectedFriends.Intersect(friends.Select(c => c.SocialProfile.Uid)).ToList();

            _scrollPane.Initialize(friends, OnSlotClicked);
            
            // The toggle shows "all" only when every listed friend is selected, for example 4 of
            // 4.
            _toggle.Switch(_selectedFriends.Count == friends.Count, false);
        }

        protected void OnInputValueChange()
        {
            UpdateScrollPane();
        }

        protected void OnToggleSwitched(bool value)
        {
            if (value)
            {
                // Select-all takes every friend currently listed, so a search limits it to the
                // matching friends.
                _selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();
                
                _scrollPane.SwitchAllFriends(true);
            }
            else
            {
                _selectedFriends.Clear();
                
                _scrollPane.SwitchAllFriends(false);
            }
        }

        protected void OnSlotClicked(string uid)
        {
            if (_selectedFriends.Contains(uid))
            {
                _selectedFriends.Remove(uid);
                
                // Removing any one friend means not all are selected, so the toggle is turned off.
                if (_toggle.IsOn)
                {
                    _toggle.Switch(false, false);
                }
            }
            else
            {
                _selectedFriends.Add(uid);

                // For example, with 3 friends listed and 2 selected, clicking the third makes the
                // count 3 ≥ 3, and the toggle turns on.
                if (_selectedFriends.Count >= GetFriends().Count && !_toggle.IsOn)
                {
                    _toggle.Switch(true, false);
                }
            }
        }
        
        /// <summary>
        /// Returns app or invitable friends with already-invited uids removed. When a search text
        /// is set, only names that contain it are kept, ignoring case. Any other friends type
        /// returns an empty list.
        /// </summary>
        protected List<SocialProfileData> GetFriends()  // список друзей в зависимости от типа
        {
            var friends = new List<SocialProfile>();
            
            switch (_friendsType)
            {
                case FriendsType.App:
                    friends = _socialController.GetAppFriends().ToList();

                    // An empty live app-friends list falls back to the cached list.
                    if (friends.Count == 0)
                    {
                        friends = _socialController.GetCachedAppFrirends();
                    }
                    break;
                case FriendsType.Invitable:
                    friends = _socialController.GetInvitableFriends().ToList();
                    break;
            }
            
            friends.RemoveAll(c => _invitedFriends.Contains(c.Uid));

            if (_inputField != null && !string.IsNullOrEmpty(_inputField.text))
            {
                // Keeps names that contain the search text, for example "an" matches "Anna".
                friends.RemoveAll(c => !c.Name.ToLower().Contains(_inputField.text.ToLower()));
            }
            
            var friendData = new List<SocialProfileData>();

            foreach (var friend in friends)
            {
                friendData.Add(new SocialProfileData(friend));
            }
            
            return friendData;
        }
    }
}
