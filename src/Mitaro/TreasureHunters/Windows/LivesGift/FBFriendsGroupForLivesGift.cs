/*
 * Lets a player send a lives gift to friends in one app request. Initialize shows the content,
 * fills the list, selects every listed friend and subscribes to the controller's send-finished
 * event, which OnDestroy removes. The send button swaps the content for a spinner, sends one
 * message to all selected ids and stamps the gift time. The finished event restores the content
 * and closes the LivesGift window whether or not the send succeeded.
 */
using System.Linq;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.PopupWindows;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Friends;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LivesGift
{
    public class FBFriendsGroupForLivesGift : FBFriendsGroup
    {
        [Inject]
        private readonly IWindowsController _windowsController = null;
        
        [Inject]
        private readonly IPopupWindowsController _popupWindowsController = null;
        
        [SerializeField]
        private GameObject _spinner = null;
        
        [SerializeField]
        private GameObject _content = null;

        public void Initialize(FriendsType friendsType)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);
            _friendsType = friendsType;
            
            UpdateScrollPane();

            // Every friend starts selected, so one press gifts the whole list unless the player
            // deselects some.
            _selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();

            _inputField.onValueChanged.AddListener(a =>
            {
                OnInputValueChange();
            });

            _toggle.OnSwitched = OnToggleSwitched;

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
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            // Returns before the spinner swap, because with nothing to send no finished event
            // would arrive to restore the content.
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
            // The gift text is always taken in English, whatever the current language.
            string message = LanguageController.GetText(LangElement.giftLifeFriends, LangType.EN);

            InviteData data = new InviteData(message, "https://app-page.example/play");
            data.UserIds = _selectedFriends.ToArray();
            
            _socialController.SendPostMessageWithAppRequest(data, PostMessageType.LivesGift);
            
            // Stamped as soon as the send is issued, not on success.
            _popupWindowsController.SetLivesGiftWindowLastTime();
        }
        
        private void OnSendMessageFinished(InviteData data, PostMessageType type, bool isSuccess)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);
            
            _windowsController.CloseWindow(WindowType.LivesGift, true, true);
        }
    }
}
