/*
 * Runs the VK friend list inside the invite window, where each slot click invites one friend
 * straight away. Initialize stores the call reason and friend type, wires the search field,
 * subscribes to the social controller's invite result and builds the list; OnDestroy removes the
 * subscription. A result restores the content. On success it also moves the invited ids into the
 * completed list, refreshes the list and records the invite time, while the window itself stays
 * open.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Game;
using GameTime;
using Language;
using Language.UI;
using Preloader;
using UI.MainScreen.LevelButton;
using UnityEngine;
using Windows.Friends;
using Analytics.Main;
using Zenject;
using Object = UnityEngine.Object;
using System.Linq;
using PopupWindows;

namespace Windows.InviteFriends
{
    public class VKFriendsGroupForInviteFriends : VKFriendsGroup
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private GameObject _spinner;
        
        [Inject] private readonly IPopupWindowsController _popupWindowsController;
        [Inject] private readonly IWindowsController _windowsController;

        private InviteFriendsCallReason _callReason;

        public void Initialize(FriendsType friendsType, InviteFriendsCallReason callReason)
        {
            _callReason = callReason;
            _friendsType = friendsType;
            
            _inputField.onValueChanged.AddListener(a =>
            {
                OnInputValueChange();
            });

            _socialController.OnInviteFinished += OnInviteFinished;
            
            InitializeScrollPane();
        }

        private void OnDestroy()
        {
            _socialController.OnInviteFinished -= OnInviteFinished;
        }
        
        protected override void OnSlotClicked(string uid)
        {
            // Offline, the no-internet window opens and the content stays visible.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            _content.SetActive(false);
            _spinner.SetActive(true);
            
            string sentMessage = LanguageController.GetText(LangElement.SelectFriendsWindowSendInviteMessage).ToString();
            
            var inviteData = new Social.InviteData(
                sentMessage, 
                "https://vk.com/example_game");
            // Only the clicked friend is invited, which is why analytics below reports a count of
            // 1.
            inviteData.UserIds = new[] { uid };
            _socialController.Invite(inviteData);
            
            // Reported as soon as the invite is requested, before its result is known.
            _mainAnalyticsController.SendInviteInvitation(_callReason, 1);
        }
        
        /// <summary>
        /// Content comes back first, so a failed invite still leaves the list usable. Unlike the
        /// Facebook group, a success here does not close the invite window.
        /// </summary>
        private void OnInviteFinished(bool isSuccess, Social.InviteData data)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);
            
            if (!isSuccess)
            {
                return;
            }
            
            _completedFriends.AddRange(data.UserIds.ToList());
            UpdateScrollPane();
            
            _popupWindowsController.SetInviteFriendsWindowLastTime();
        }
    }
}
