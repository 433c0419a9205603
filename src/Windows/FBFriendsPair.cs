/*
 * A row of FBFriend slots filled from the start of a profile list: slot i gets profile i, and
 * slots beyond the list are hidden and deselected. Each shown slot receives the click callback.
 * SwitchAllFriends sets the check mark on every slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Windows.Friends;

namespace Windows
{
    public class FBFriendsPair : MonoBehaviour
    {
        [SerializeField] private List<FBFriend> _friends = new List<FBFriend>();

        private int _index;
        private Action<string> _callback;

        public int Index => _index;
        
        public void Initialize(List<SocialProfileData> socialProfiles, Action<string> callback, int index)
        {
            _index = index;
            _callback = callback;
            
            for (int i = 0; i < _friends.Count; i++)
            {
                if (i >= socialProfiles.Count)
                {
                    _friends[i].gameObject.SetActive(false);
                    // An unused slot is deselected as well as hidden, so a reused row keeps no
                    // stale selection. Example: 2 slots and 1 profile leave slot 1 hidden and
                    // unchecked.
                    _friends[i].Switch(false);
                }
                else
                {
                    _friends[i].gameObject.SetActive(true);
                    _friends[i].Initialize(socialProfiles[i].SocialProfile, callback);
                }
            }
        }

        public void SwitchAllFriends(bool value)
        {
            _friends.ForEach(c => c.Switch(value));
        }
    }
}
