/*
 * Manages the FB friends list for the lives-gift window. Initialize selects every friend, hooks
 * the search field and subscribes to the send-finished event, which OnDestroy removes. Pressing
 * send checks the connection and the selection, swaps the content for a spinner and sends one
 * app-request message to all selected friends. When the social controller reports back, the
 * content returns and the window closes whatever the outcome.
 */
using System.Linq;
using Localizations;
using Zenject;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Windows_Legacy.Friends;
using PopupWindows;

namespace Windows_Legacy.LivesGift
{
    public class FBFriendsGroupForLivesGift : FBFriendsGroup
    {
        [Inject] private readonly IPopupWindowsController _popupWindowsController = null;
        
        [SerializeField] private GameObject _spinner;
        [SerializeField] private GameObject _content;

        public void Initialize(FriendsType friendsType)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);

            _friendsType = friendsType;

            UpdateScrollPane();

            // Every listed friend starts selected, so sending without changes gifts lives to all
            // of them.
            _selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();

            _inputField.onValueChanged.AddListener(a => OnInputValueChange());
            
            _socialController.OnSendMessageWithAppRequestFinished += OnSendMessageFinished;
        }

        private void OnDestroy()
        {
            _socialController.OnSendMessageWithAppRequestFinished -= OnSendMessageFinished;
        }

        private void OnFbSendButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            // An empty selection sends nothing and gets no callback, so the spinner is shown only
            // when there is someone to send to.
            if (_selectedFriends.Count == 0)
            {
                return;
            }

            _content.SetActive(false);
            _spinner.SetActive(true);

            SendLives();
        }

        private void SendLives()
        {
            if (_selectedFriends.Count == 0)
            {
                return;
            }

            // The gift text is always taken in English, whatever the current language is.
            string description = Languages.Localization.GetText(LocalizationStringId.giftLifeFriends, LanguageId.En);
            var data = new InviteData(description, "https://apps.example/game");

            data.UserIds = _selectedFriends.ToArray();
            
            _socialController.SendPostMessageWithAppRequest(data, PostMessages.PostMessageContentId.LivesGift);

            // Records the gift time in the popup controller as soon as the request is issued,
            // before the result arrives.
            _popupWindowsController.SetLivesGiftWindowLastTime();
        }

        private void OnSendMessageFinished(InviteData data, PostMessages.PostMessageContentId contentId, bool isSuccess)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);
            // Closes the window on success and failure alike; isSuccess is not read.
            WindowsManager.CloseWindow(WindowType.LivesGift, true, true);
        }
    }
}
