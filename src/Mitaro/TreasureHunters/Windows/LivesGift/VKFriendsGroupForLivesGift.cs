/*
 * Sends lives gifts one friend at a time: clicking a slot hides the content behind a spinner and
 * sends an app request for that single uid. The controller's request-finished event restores the
 * content and, on success, marks that friend completed and refreshes the list. The gifts
 * themselves go out in one batch to every completed friend when the component is destroyed, if any
 * friend is completed and the device is online.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.PopupWindows;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Friends;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LivesGift
{
    public class VKFriendsGroupForLivesGift: VKFriendsGroup
    {
        [Inject]
        private readonly IPopupWindowsController _popupWindowsController = null;
        
        [Inject]
        private readonly IWindowsController _windowsController = null;
        
        [SerializeField]
        private GameObject _content = null;
        
        [SerializeField]
        private GameObject _spinner = null;
        
        public void Initialize(FriendsType friendsType)
        {
            _friendsType = friendsType;
            
            _inputField.onValueChanged.AddListener(a =>
            {
                OnInputValueChange();
            });
            
            InitializeScrollPane();
            
            _socialController.OnAppRequestFinished += OnAppRequestFinished;
        }
        
        private void OnDestroy()
        {
            // The batch leaves only from here, so friends confirmed while the window was open are
            // gifted together as it is torn down.
            SendLives();
            _socialController.OnAppRequestFinished -= OnAppRequestFinished;
        }
        
        private void SendLives()
        {
            if (_completedFriends.Count == 0 || Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }
            
            _socialController.SendPostMessageWithoutAppRequest(_completedFriends, PostMessageType.LivesGift);
            
            _popupWindowsController.SetLivesGiftWindowLastTime();
        }

        private void SendAppRequest(List<string> uids)
        {
            // The request text is always taken in Russian.
            string message = LanguageController.GetText(LangElement.giftLifeFriends, LangType.RU);

            InviteData data = new InviteData(message, "https://community-page.example/play");
            data.UserIds = uids.ToArray();

            _socialController.SendAppRequest(data);
        }
        
        private void OnAppRequestFinished(bool isSuccess, InviteData data)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);

            if (isSuccess)
            {
                // Index 0 is the clicked friend, since OnSlotClicked always sends a single-uid
                // list; a failed request only restores the content.
                _completedFriends.Add(data.UserIds[0]);
                UpdateScrollPane();
            }
        }
        
        protected override void OnSlotClicked(string uid)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            _content.SetActive(false);
            _spinner.SetActive(true);
            
            SendAppRequest(new List<string>{ uid });
        }
    }
}
