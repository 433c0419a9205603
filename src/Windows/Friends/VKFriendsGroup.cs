/*
 * Supplies the VK friend list to a vertical scroll pane. GetFriends gets app or invitable friends,
 * filters them by first name against the search text, and marks the ones listed as completed.
 * UpdateScrollPane refreshes the existing slots. InitializeScrollPane rebuilds them with the click
 * handler, and a search change rebuilds them too. Unlike the Facebook group, invited friends are
 * not removed.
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
    public class VKFriendsGroup : MonoBehaviour
    {
        [Inject] protected readonly ISocialController _socialController;
        [Inject] protected readonly IMainAnalyticsController _mainAnalyticsController;
        
        [SerializeField] protected FriendsScrollPaneVertical _scrollPane;
        [SerializeField] protected InputField _inputField;

        protected FriendsType _friendsType;
        /// <summary>
        /// Uids that are shown as completed, and callers can replace this list through
        /// CompletedFriends.
        /// </summary>
        protected List<string> _completedFriends = new List<string>();

        public List<string> CompletedFriends
        {
            get => _completedFriends;
            set => _completedFriends = value;
        }

        public void UpdateScrollPane()
        {
            // Updates the slots in place without passing a new click handler.
            var friends = GetFriends();

            _scrollPane.UpdateSlots(friends);
        }

        protected void InitializeScrollPane()
        {
            var friends = GetFriends();

            _scrollPane.Initialize(friends, OnSlotClicked);
        }

        protected void OnInputValueChange()
        {
            InitializeScrollPane();
        }

        /// <summary>
        /// Does nothing here, so subclasses override it to handle VK slot clicks.
        /// </summary>
        protected virtual void OnSlotClicked(string uid)
        {
            
        }
        
        protected List<SocialProfileData> GetFriends()
        {
            var friends = new List<SocialProfile>();
            
            switch (_friendsType)
            {
                case FriendsType.App:
                    friends = _socialController.GetAppFriends().ToList();

                    if (friends.Count == 0)
                    {
                        // An empty live app-friends list falls back to the cached list.
                        friends = _socialController.GetCachedAppFrirends();
                    }
                    break;
                case FriendsType.Invitable:
                    friends = _socialController.GetInvitableFriends().ToList();
                    break;
            }
            
            if (_inputField != null && !string.IsNullOrEmpty(_inputField.text))
            {
                // Matches on first name, ignoring case, while the Facebook group matches on the
                // full name.
                friends.RemoveAll(c => !c.FirstName.ToLower().Contains(_inputField.text.ToLower()));
            }

            var friendData = new List<SocialProfileData>();

            foreach (var friend in friends)
            {
                // Each entry carries whether its uid is in _completedFriends, which drives the
                // tile's check mark.
                friendData.Add(new SocialProfileData(friend, _completedFriends.Contains(friend.Uid)));
            }

            return friendData;
        }
    }
}
