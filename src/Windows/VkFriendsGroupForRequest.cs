/*
 * Friends list used to pick request recipients. A clicked friend is marked completed, the list is
 * redrawn, and the uid goes to the callback set in Initialize.
 */
using System;
using ModestTree;
using UnityEngine;

namespace Windows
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
                _inputField.onValueChanged.AddListener(a => { OnInputValueChange(); });
            }

            InitializeScrollPane();
        }

        protected override void OnSlotClicked(string uid)
        {
            // Added before the redraw, so the redraw already includes this friend.
            _completedFriends.Add(uid);

            UpdateScrollPane();

            _onSlotClick(uid);
        }
    }
}
