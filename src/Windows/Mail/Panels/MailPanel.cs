/*
 * Renders one post message as a slot in an infinite scroll and reports clicks on it. Setup casts
 * the slot data to MailPanelData, fills the avatars from the sender uids, sets the button and
 * title text from the message type and content, and applies the stored state. ChangeState shows
 * the button, spinner or check. A click fires MailPanelButtonHasBeenClicked with the panel itself,
 * so a handler can read Data and call ChangeState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Localizations;
using Models.Roots.Players.Social;
using SocialNetworks;
using TMPro;
using Utils.Extensions;
using UnityEngine;
using Utils.UI.Scrolls.Infinite;
using Windows.Mail.Panels.Signals;
using Zenject;

namespace Windows.Mail.Panels
{
    public class MailPanel : InfiniteScrollSlot
    {
        [Inject] private readonly SocialModel _socialModel = null;
        [Inject] private readonly MailPanelButtonHasBeenClicked _mailPanelButtonHasBeenClicked = null;

        [SerializeField] private List<UserAvatar> _avatars = null;
        [SerializeField] private GameObject _buttonGameObject = null;
        [SerializeField] private GameObject _spinnerGameObject = null;
        [SerializeField] private GameObject _checkGameObject = null;
        [SerializeField] private TextMeshPro _buttonTitleTextMesh = null;
        [SerializeField] private TextMeshPro _titleTextMesh = null;
        [SerializeField] private tk2dUIItem _uiItem = null;

        public MailPanelData Data { get; private set; }

        public override void Setup(object data)
        {
            // The cast throws if the scroll passes anything other than MailPanelData.
            Data = (MailPanelData) data;

            // Avatars past the uid count are hidden, as are those whose uid is not among the app
            // friends. With three avatars and two uids, the third is hidden. Each uid is matched
            // by a linear search of AppFriends.
            for (var i = 0; i < _avatars.Count; i++)
            {
                if (i >= Data.Uids.Count)
                {
                    _avatars[i].SetActive(false);
                    continue;
                }

                var friendData = _socialModel.AppFriends.FirstOrDefault(f => f.Uid == Data.Uids[i]);
                if (friendData == null)
                {
                    _avatars[i].SetActive(false);
                    continue;
                }

                _avatars[i].Setup(friendData.Uid, friendData.PictureUrl);
            }

            // Response messages get the response button label, and every other type gets the
            // request label.
            _buttonTitleTextMesh.text = Localization.GetString(Data.PostMessageType == PostMessages.PostMessageType.Response ? LocalizationStringId.MailResponseButton : LocalizationStringId.MailRequestButton);
            _titleTextMesh.text = Localization.GetString(GetTitleId());

            // The state comes from Data.State. ChangeState does not write it back, so a caller
            // that wants the state to last must also set Data.State.
            ChangeState(Data.State);
        }

        /// <summary>
        /// Each object is shown only for its own state, so any state other than Classic, InProcess
        /// or Done hides all three.
        /// </summary>
        public void ChangeState(MailPanelState state)
        {
            _buttonGameObject.SetActive(state == MailPanelState.Classic);
            _spinnerGameObject.SetActive(state == MailPanelState.InProcess);
            _checkGameObject.SetActive(state == MailPanelState.Done);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _uiItem.OnClick += OnClick;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _uiItem.OnClick -= OnClick;
        }

        /// <summary>
        /// Lives content maps to the request or response title by message type and throws on any
        /// other type. LivesGift always uses the gift response title, whatever its type. Any other
        /// content id falls out of the switch and throws.
        /// </summary>
        private LocalizationStringId GetTitleId()
        {
            switch (Data.PostMessageContentId)
            {
                case PostMessages.PostMessageContentId.Lives:
                {
                    switch (Data.PostMessageType)
                    {
                        case PostMessages.PostMessageType.Request:
                            return LocalizationStringId.MailLivesRequest;
                        case PostMessages.PostMessageType.Response:
                            return LocalizationStringId.MailLivesResponse;
                        default:
                            throw new Exception("cant find implementation for {0}".FormatString(Data.PostMessageType));
                    }
                }
                case PostMessages.PostMessageContentId.LivesGift:
                {
                    return LocalizationStringId.MailLivesGiftResponse;
                }
            }

            throw new Exception("cant find implementation for {0}".FormatString(Data.PostMessageContentId));
        }

        private void OnClick()
        {
            _mailPanelButtonHasBeenClicked.Fire(this);
        }
    }
    
    /// <summary>
    /// Data for one mail slot. Content id and type choose the texts, Uids chooses the avatars, and
    /// the mutable State chooses which of the button, spinner or check is shown. State starts at
    /// its enum's default value.
    /// </summary>
    public class MailPanelData
    {
        public readonly PostMessages.PostMessageContentId PostMessageContentId;
        public readonly List<string> Uids;
        public readonly PostMessages.PostMessageType PostMessageType;

        public MailPanelState State;

        public MailPanelData(PostMessages.PostMessageType postMessageType,
            PostMessages.PostMessageContentId postMessageContentId, List<string> uids)
        {
            PostMessageContentId = postMessageContentId;
            // The list reference is stored as given, so later changes made by the caller show up
            // in Uids.
            Uids = uids;
            PostMessageType = postMessageType;
        }
    }
}
