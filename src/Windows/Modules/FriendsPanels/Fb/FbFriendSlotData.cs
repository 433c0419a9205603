/*
 * Selection state for one friend row, selected by default. Changing IsSelected raises OnSelected
 * with the new value.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;

namespace Windows.Modules.FriendsPanels.Fb
{
    public class FbFriendSlotData
    {
        public readonly SocialProfile SocialProfile;

        public Action<bool> OnSelected;
        private bool _isSelected = true;

        public FbFriendSlotData(SocialProfile socialProfile)
        {
            SocialProfile = socialProfile;
        }

        public bool IsSelected
        {
            set
            {
                // Setting the same value does nothing. This early return also ends the loop when
                // the OnSelected handler sets IsSelected again.
                if(_isSelected == value) return;
                
                _isSelected = value;
                
                if (OnSelected != null)
                {
                    OnSelected(value);
                }
            }
            get { return _isSelected; }
        }
    }
}
