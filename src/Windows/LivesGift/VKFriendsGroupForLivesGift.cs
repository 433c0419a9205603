/*
 * Friend list for gifting lives over VK. Clicking a friend slot sends an app request for that one
 * user and hides the content behind a spinner until the social controller reports back. A
 * successful request adds that user to the base-class collection _completedFriends and refreshes
 * the list. When the object is destroyed, all collected users are sent a single lives-gift post
 * message. Initialize must run before use, because it makes the event subscription that OnDestroy
 * removes.
 */
using System.Collections.Generic;
using System.Linq;
using Language;
using Social;
using UnityEngine;
using Windows.Friends;
using Zenject;

namespace Windows.LivesGift
{
    public class VKFriendsGroupForLivesGift : VKFriendsGroup
    {
        [Inject]
        private readonly PopupWindows.IPopupWindowsController _popupWindowsController;
        [Inject]
        private readonly IWindowsController _windowsController;

        [SerializeField]
        private GameObject _content;
        [SerializeField]
        private GameObject _spinner;

        public void Initialize(FriendsType friendsType)
        {
            _friendsType = friendsType;

            // Each call adds another listener and another event subscription, so Initialize is
            // meant to run once per instance.
            _inputField.onValueChanged.AddListener(delegate { OnInputValueChange(); });
            InitializeScrollPane();
            _socialController.OnAppRequestFinished += OnAppRequestFinished;
        }
        
        private void OnDestroy()
        {
            // The batched gift post is sent before unsubscribing, while the social controller is
            // still referenced.
            SendLives();
            _socialController.OnAppRequestFinished -= OnAppRequestFinished;
        }

        private void SendLives()
        {
            // If nobody accepted or the device is offline, no post is sent and the lives-gift
            // last-time stamp is left unchanged.
            if (_completedFriends.Count == 0 || Application.internetReachability == NetworkReachability.NotReachable) return;
            _socialController.SendPostMessageWithoutAppRequest(_completedFriends, PostMessageType.LivesGift);
            _popupWindowsController.SetLivesGiftWindowLastTime();
        }

        private void SendAppRequest(List<string> uids)
        {
            // The message text is requested in Russian (LangType.RU) explicitly, whatever the
            // current game language is.
            var message = LanguageController.GetText(LangElement.giftLifeFriends, LangType.RU);
            var inviteData = new InviteData(message, "https://vk.example/game");
            inviteData.UserIds = uids.ToArray();
            _socialController.SendAppRequest(inviteData);
        }
        
        private void OnAppRequestFinished(bool isSuccess, InviteData data)
        {
            // Content comes back and the spinner hides on both success and failure. Only success
            // records the friend.
            _content.SetActive(true);
            _spinner.SetActive(false);
            if (isSuccess)
            {
                // Only the first id is read, which matches the one-element list built in
                // OnSlotClicked.
                _completedFriends.Add(data.UserIds[0]);
                UpdateScrollPane();
            }
        }

        protected override void OnSlotClicked(string uid)
        {
            // This check comes before the spinner is shown, because only OnAppRequestFinished
            // hides the spinner again.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            _content.SetActive(false);
            _spinner.SetActive(true);
            SendAppRequest(new List<string>() { uid });
        }
    }
}
