/*
 * Facebook friend picker with a search field and a select-all toggle. GetFriends builds the
 * visible list from the social controller and drops invited friends and names that do not match
 * the search text. UpdateScrollPane rebuilds the pane from that list and trims the selection to
 * visible uids. Slot clicks and the toggle keep _selectedFriends and the toggle state in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Social;

namespace Windows
{
    public class FBFriendsGroup : MonoBehaviour
    {
        [Inject] protected readonly ISocialController _socialController;
        [Inject] protected readonly IAnalyticsController _analyticsController;
    
        protected FriendsType _friendsType;
        [SerializeField] protected FriendsScrollPaneVerticalForPairs _scrollPane;
        [SerializeField] protected UnityEngine.UI.InputField _inputField;
        [SerializeField] protected Toggle _toggle;

        protected List<string> _invitedFriends = new List<string>();
        protected List<string> _selectedFriends = new List<string>();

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
            List<SocialProfileData> friends = GetFriends();
            // The selection is trimmed to visible uids so that friends hidden by the search are
            // not kept selected.
            _selectedFriends = _selectedFriends.Intersect(friends.Select(c => c.SocialProfile.Uid)).ToList();
            _scrollPane.Initialize(friends, OnSlotClicked);
            // The toggle is on only when every visible friend is selected. An empty list with no
            // selection also counts as all selected, since 0 == 0.
            _toggle.Switch(_selectedFriends.Count == friends.Count);
        }
        
        protected void OnInputValueChange()
        {
            UpdateScrollPane();
        }
        
        protected void OnToggleSwitched(bool value)
        {
            if (value)
            {
                // Select-all takes only the friends currently visible through the search.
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
                if (_toggle.IsOn)
                {
                    _toggle.Switch(false);
                }
            }
            else
            {
                _selectedFriends.Add(uid);
                // Example: with 3 visible friends and 2 selected, clicking the third raises the
                // count to 3, which turns the toggle on.
                if (_selectedFriends.Count >= GetFriends().Count && !_toggle.IsOn)
                {
                    _toggle.Switch(true);
                }
            }
        }

        protected List<SocialProfileData> GetFriends()
        {
            List<SocialProfile> profiles = new List<SocialProfile>();
            switch (_friendsType)
            {
                case FriendsType.App:
                    profiles = _socialController.GetAppFriends().ToList();
                    // An empty app-friends result falls back to the cached list.
                    if (profiles.Count == 0)
                    {
                        profiles = _socialController.GetCachedAppFrirends();
                    }
                    break;
                case FriendsType.Invitable:
                    profiles = _socialController.GetInvitableFriends().ToList();
                    break;
            }
            // Friends types other than App and Invitable give an empty list. Invited uids are
            // removed in every case.
            profiles.RemoveAll(c => _invitedFriends.Contains(c.Uid));
            if (_inputField != null && !string.IsNullOrEmpty(_inputField.text))
            {
                // The match is a case-insensitive substring test on the full name.
                profiles.RemoveAll(c => !c.Name.ToLower().Contains(_inputField.text.ToLower()));
            }

            var socialProfiles = new List<SocialProfileData>();
            foreach (var profile in profiles)
            {
                socialProfiles.Add(new SocialProfileData(profile));
            }
            return socialProfiles;
        }
    }
}
