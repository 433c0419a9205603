/*
 * Runs the Facebook friend list inside the invite window, where friends are picked and then
 * invited together in one request. Initialize stores the friend type and call reason, fills the
 * list, preselects every friend and subscribes to the social controller's invite result, and
 * OnDestroy removes that subscription. A send click builds one invite for all selected ids and
 * hides the content behind a spinner. OnInviteFinished brings the content back and, on success,
 * marks those friends as invited, closes the invite window and records the invite time with the
 * popup controller.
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
using System.Diagnostics;
using System.Linq;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using PopupWindows;

namespace Windows.InviteFriends
{
    public class FBFriendsGroupForInviteFriends : FBFriendsGroup
    {
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly IPopupWindowsController _popupWindowsController;

        [SerializeField] private GameObject _content;
        [SerializeField] private GameObject _spinner;

        /// <summary>
        /// Chooses the invite message in OnFbSendButtonClick and is reported to analytics with the
        /// invite count.
        /// </summary>
        private InviteFriendsCallReason _callReason;

        public void Initialize(FriendsType friendsType, InviteFriendsCallReason callReason)
        {
            _friendsType = friendsType;
            _callReason = callReason;

            UpdateScrollPane();

            // Starts with every listed friend selected by uid, so a send with no changes invites
            // the whole list.
            _selectedFriends = GetFriends().Select(c => c.SocialProfile.Uid).ToList();

            _inputField.onValueChanged.AddListener(a =>
            {
                OnInputValueChange();
            });    
            _toggle.OnSwitched = OnToggleSwitched;
            
            _socialController.OnInviteFinished += OnInviteFinished;
        }


        private void OnDestroy()
        {
            _socialController.OnInviteFinished -= OnInviteFinished;
        }

        private void OnFbSendButtonClick()
        {
            // Offline, the no-internet window opens and nothing is sent or shown as pending.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }

            // An empty selection returns before the spinner is shown, so the content is not left
            // hidden with no result to bring it back.
            if (_selectedFriends.Count == 0)
            {
                return;
            }

            _content.SetActive(false);
            _spinner.SetActive(true);

            var selectedFriends = _selectedFriends;
            string sentMessage = string.Empty;

            if (_callReason == InviteFriendsCallReason.LevelStartWindow ||
                _callReason == InviteFriendsCallReason.LevelWinWindow)
            {
                sentMessage = LanguageController.GetText(LangElement.SelectFriendsWindowSendInviteMessage);    
            }
            else
            {
                List<LangElement> possibleElements = new List<LangElement>()
                {
                    LangElement.playWithFriends1,
                    LangElement.playWithFriends2,
                    LangElement.playWithFriends3,
                    LangElement.playWithFriends4
                };

                // Unity's integer Random.Range excludes the upper bound, so index runs from 0 to 3
                // and each of the four texts can be picked.
                int index = UnityEngine.Random.Range(0, possibleElements.Count);
                sentMessage = LanguageController.GetText(possibleElements[index]);
            }

            var inviteData = new Social.InviteData(
                sentMessage,
                "https://apps.facebook.com/examplegame");

            inviteData.LinkSet.Add(Social.SocialNetworkType.Facebook, "https://apps.facebook.com/examplegame");
            inviteData.LinkSet.Add(Social.SocialNetworkType.VK,      "https://vk.com/example_game");
            inviteData.LinkSet.Add(Social.SocialNetworkType.OK,      "http://ok.ru/game/examplegame");

            // The ids are copied into a new array, so later edits of the selection list do not
            // change the invite being sent.
            inviteData.UserIds = new string[selectedFriends.Count];
            for (var i = 0; i < selectedFriends.Count; i++)
            {
                inviteData.UserIds[i] = selectedFriends[i];
            }
            
            _mainAnalyticsController.SendInviteInvitation(_callReason, selectedFriends.Count);
            
            _socialController.Invite(inviteData);
        }

        /// <summary>
        /// Content is restored before the success check, so a failed invite still gives the list
        /// back for another try.
        /// </summary>
        private void OnInviteFinished(bool isSuccess, Social.InviteData data)
        {
            _content.SetActive(true);
            _spinner.SetActive(false);
            
            if (!isSuccess)
            {
                return;
            }
            
            _invitedFriends.AddRange(data.UserIds.ToList());
            UpdateScrollPane();
            
            _windowsController.CloseWindow(WindowType.InviteFriends, true, true);
            _popupWindowsController.SetInviteFriendsWindowLastTime();
        }
    }
}
