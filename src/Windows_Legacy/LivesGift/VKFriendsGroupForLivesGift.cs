/*
 * Manages the VK friends list for the lives-gift window. Each slot click sends an app request to
 * that one friend while a spinner covers the content. Each successful request adds the friend to
 * _completedFriends and redraws the list. The lives-gift post itself goes out once, when the
 * component is destroyed, as a single message to all completed friends; after that the
 * request-finished handler is unsubscribed.
 */
using Zenject;
using System.Collections.Generic;
using Localizations;
using UnityEngine;
using Windows_Legacy.Friends;
using SocialNetworks.Adapters.SocialUtils;
using PopupWindows;

namespace Windows_Legacy.LivesGift
{
    public class VKFriendsGroupForLivesGift : VKFriendsGroup
    {
        [Inject] private readonly IPopupWindowsController _popupWindowsController = null;

        [SerializeField] private GameObject _content;
        [SerializeField] private GameObject _spinner;

        public void Initialize(FriendsType friendsType)
        {
            _friendsType = friendsType;

            _inputField.onValueChanged.AddListener(a => OnInputValueChange());

            InitializeScrollPane();
            _socialController.OnAppRequestFinished += OnAppRequestFinished;
        }

        private void OnDestroy()
        {
            // Sends before unsubscribing. Nothing is sent if no request succeeded or the device is
            // offline.
            SendLives();
            _socialController.OnAppRequestFinished -= OnAppRequestFinished;
        }

        private void SendLives()
        {
            if (_completedFriends.Count == 0 || Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            _socialController.SendPostMessageWithoutAppRequest(_completedFriends, PostMessages.PostMessageContentId.LivesGift);
            _popupWindowsController.SetLivesGiftWindowLastTime();
        }

        private void SendAppRequest(List<string> uids)
        {
            // The request text is always the Russian string.
            string description = Languages.Localization.GetText(LocalizationStringId.giftLifeFriends, LanguageId.Ru);
            var data = new InviteData(description, "https://vk.example/game");
            
            data.UserIds = uids.ToArray();
            
            _socialController.SendAppRequest(data);
        }

        private void OnAppRequestFinished(bool isSuccess, InviteData data)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);

            if (isSuccess)
            {
                // Only the first uid is recorded, which matches OnSlotClicked sending one uid per
                // request. A failure just restores the content.
                _completedFriends.Add(data.UserIds[0]);
                UpdateScrollPane();
            }
        }

        protected override void OnSlotClicked(string uid)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            _content.SetActive(false);
            _spinner.SetActive(true);

            SendAppRequest(new List<string> { uid });
        }
    }
}
