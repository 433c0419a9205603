/*
 * Lists app friends or non-app friends as selectable rows and fires a signal with the selected
 * ones when the send button is clicked. Setup builds one FbFriendSlotData per profile, all
 * selected by default, and hands them to the vertical scroll. The panel keeps that same list so
 * the send and select-all buttons act on it. Rows learn of changes through each data's OnSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Roots.Players.Social;
using SocialNetworks;
using Utils;
using Utils.Extensions;
using Windows.Modules.FriendsPanels.Fb.Signals;
using Zenject;
using UnityEngine;
using SocialNetworks.Adapters.SocialUtils;

namespace Windows.Modules.FriendsPanels.Fb
{
    public class FbFriendsPanel : MonoBeh
    {
        [Inject]
        private readonly SocialModel _socialModel;

        [Inject]
        private readonly FbSendButtonHasBeenClicked _fbSendButtonHasBeenClicked;

        [SerializeField] private Utils.UI.Scrolls.Infinite.VerticalInfiniteScroll _scroll;
        [SerializeField] private tk2dUIItem _sendButtonUiItem;
        [SerializeField] private GameObject _checkAllGameObject;
        [SerializeField] private tk2dUIItem _checkAllUiItem;

        private List<FbFriendSlotData> _data;

        public void Setup(SocialFriendType socialFriendType)
        {
            _data = GetProfiles(socialFriendType);
            _scroll.Setup(_data.Cast<object>().ToList());
        }

        protected override void Initialize()
        {
            base.Initialize();

            _sendButtonUiItem.OnClick += OnSendButtonClick;
            _checkAllUiItem.OnClick += OnCheckAllButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _sendButtonUiItem.OnClick -= OnSendButtonClick;
            _checkAllUiItem.OnClick -= OnCheckAllButtonClick;
        }

        private void OnSendButtonClick()
        {
            // Only rows whose IsSelected is true are sent. With none selected, the signal fires
            // with an empty list.
            _fbSendButtonHasBeenClicked.Fire(_data.Where(d => d.IsSelected).ToList());
        }

        private List<FbFriendSlotData> GetProfiles(SocialFriendType socialFriendType)
        {
            // Profiles are copied into new lists. An unknown friend type throws, naming the type.
            List<SocialProfile> profiles = null;
            
            switch (socialFriendType)
            {
                case SocialFriendType.InApp:
                    profiles = _socialModel.AppFriends.ToList();
                    break;
                case SocialFriendType.NotInApp:
                    profiles = _socialModel.NotAppFriends.ToList();
                    break;
                default:
                    throw new Exception("cant find implementation for {0}".FormatString(socialFriendType));
            }

            List<FbFriendSlotData> result = new List<FbFriendSlotData>();
            profiles.ForEach(f => result.Add(new FbFriendSlotData(f)));
            return result;
        }

        private void OnCheckAllButtonClick()
        {
            // If every row is selected, all are cleared and the check-all mark is hidden.
            // Otherwise, including a mixed selection, all become selected. An empty list counts as
            // all selected.
            bool isCheckAll = _data.All(d => d.IsSelected);

            if (isCheckAll)
            {
                _data.ForEach(d => d.IsSelected = false);
                _checkAllGameObject.SetActive(false);
            }
            else
            {
                _data.ForEach(d => d.IsSelected = true);
                _checkAllGameObject.SetActive(true);
            }
        }
    }
}
