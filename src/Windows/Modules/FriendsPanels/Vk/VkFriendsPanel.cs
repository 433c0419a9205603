/*
 * Fills a vertical infinite scroll with Vk friend slot data. Setup takes app friends or non-app
 * friends from the social model, wraps each profile in new slot data, and passes the list to the
 * scroll as objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Models.Roots.Players.Social;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.UI.Scrolls.Infinite;
using Zenject;

namespace Windows.Modules.FriendsPanels.Vk
{
    public class VkFriendsPanel : MonoBeh
    {
        [Inject] private readonly SocialModel _socialModel;

        [SerializeField] private VerticalInfiniteScroll _scroll;
        
        public void Setup(SocialFriendType socialFriendType)
        {
            _scroll.Setup(GetProfiles(socialFriendType).Cast<object>().ToList());
        }

        private IEnumerable<VkFriendSlotData> GetProfiles(SocialFriendType socialFriendType)
        {
            // Any friend type other than InApp or NotInApp throws. Every call builds fresh slot
            // data, so earlier slot states are not carried over and all slots start at ReadyToDo.
            var profiles = socialFriendType switch
            {
                SocialFriendType.InApp => _socialModel.AppFriends.ToList(),
                SocialFriendType.NotInApp => _socialModel.NotAppFriends.ToList(),
                _ => throw new Exception("cant find implementation for {0}".FormatString(socialFriendType))
            };

            var result = new List<VkFriendSlotData>();
            profiles.ForEach(f => result.Add(new VkFriendSlotData(f)));

            return result;
        }
    }
}
