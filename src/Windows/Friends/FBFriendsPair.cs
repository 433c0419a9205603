/*
 * A row of FBFriend tiles for a two-column scroll pane. Initialize fills tile i with profile i and
 * hides and deselects tiles that have no profile. The Index records the row's position for the
 * pane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Windows.Friends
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

            for (var i = 0; i < _friends.Count; i++)
            {
                // With 2 tiles and 1 profile, the second tile is hidden and unchecked, so it
                // cannot count as selected.
                if (i >= socialProfiles.Count)
                {
                    _friends[i].gameObject.SetActive(false);
                    _friends[i].Switch(false);
                    continue;
                }

                _friends[i].gameObject.SetActive(true);
                // Each visible tile gets the group's click callback directly.
                _friends[i].Initialize(socialProfiles[i].SocialProfile, callback);
            }
        }

        public void SwitchAllFriends(bool value)
        {
            // Also changes hidden tiles, which stay invisible.
            _friends.ForEach(c => c.Switch(value));
        }
    }
}
