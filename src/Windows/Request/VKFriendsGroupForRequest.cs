/*
 * Friends list variant for request windows that reports the clicked friend's uid to a callback.
 * Initialize must run before any slot click, since it stores the callback and builds the scroll
 * pane.
 */
using System;
using UnityEngine;
using Windows.Friends;

namespace Windows.Request
{
    public class VKFriendsGroupForRequest : VKFriendsGroup
    {
        private Action<string> _onSlotClick;

        public void Initialize(FriendsType friendsType, Action<string> onSlotClick)
        {
            _friendsType = friendsType;
            _onSlotClick = onSlotClick;

            if (_inputField != null)
            {
                _inputField.onValueChanged.AddListener(a => OnInputValueChange());
            }

            InitializeScrollPane();
        }

        protected override void OnSlotClicked(string uid)
        {
            // The uid is recorded and the pane refreshed before the callback fires, so the pane is
            // already updated when the caller reacts.
            _completedFriends.Add(uid);
            UpdateScrollPane();
            _onSlotClick(uid);
        }
    }
}
