/*
 * Request panel that asks friends for moves through a plain app request. It works like the lives
 * panel, with VK sending to one clicked friend and Facebook to all selected friends behind a
 * spinner, but it sends no analytics. Results restore the content. A VK failure drops the
 * recipients from the completed list, and a Facebook success moves them to invited and closes the
 * window. Every success then calls the caller's OnFriendsInvited.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Social;
using Language;

namespace Windows {
    public class MovesRequestGroup : RequestGroup
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private GameObject _spinner;
        
        private MovesRequestGroupParams _params;

        public override void Initialize(BaseRequestGroupParams @params) {
            // The params are expected to be MovesRequestGroupParams, because a successful result
            // calls their OnFriendsInvited.
            _params = @params as MovesRequestGroupParams;
            UpdateGroups();
            // The handler is removed in OnDestroy.
            _socialController.OnAppRequestFinished += OnAppRequestFinished;
        }

        private void OnDestroy() {
            _socialController.OnAppRequestFinished -= OnAppRequestFinished;
        }

        protected override void OnVKSlotClick(string uid) {
            // When offline, the NoInternet window opens and nothing is sent.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            _content.SetActive(false);
            _spinner.SetActive(true);
            // VK messages use the Russian text and Facebook messages the English one.
            string text = LanguageController.GetText(LangElement.RequestWindowMovesRequestMessage, LangType.RU);
            InviteData data = new InviteData(text, "https://vk.com/example_game") {UserIds = new []{uid}};
            _socialController.SendAppRequest(data);
        }
        
        protected override void OnFBSendButtonClick() {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            _content.SetActive(false);
            _spinner.SetActive(true);
            string text = LanguageController.GetText(LangElement.RequestWindowMovesRequestMessage, LangType.EN);
            InviteData data = new InviteData(text, "https://apps.facebook.com/example_game") {
                UserIds = _fbGroup.SelectedFriends.ToArray()
            };
            _socialController.SendAppRequest(data);
        }

        private void OnAppRequestFinished(bool isSuccess, InviteData inviteData) {
            _content.SetActive(true);
            _spinner.SetActive(false);
            if (!isSuccess) {
                switch (_socialController.GetCurrentType()) {
                    case SocialNetworkType.VK:
                        // On a VK failure the IDs sent are removed from CompletedFriends and the
                        // list is redrawn.
                        _vkGroup.CompletedFriends.RemoveAll(c => inviteData.UserIds.ToList().Contains(c));
                        _vkGroup.UpdateScrollPane();
                        break;
                }
            }
            else {
                switch (_socialController.GetCurrentType()) {
                    case SocialNetworkType.Facebook:
                        // The recipients move from selected to invited, so a second send cannot
                        // include them.
                        var userIds = inviteData.UserIds.ToList();
                        _fbGroup.SelectedFriends.RemoveAll(c => userIds.Contains(c));
                        _fbGroup.InvitedFriends.AddRange(userIds);
                        _fbGroup.UpdateScrollPane();
                        _windowsController.CloseWindow(WindowType.Request, changeTimeScale: true);
                        break;
                }
                // Runs after every successful result on any network, and after the Facebook branch
                // has already closed the window.
                _params.OnFriendsInvited();
            }
        }
    
    }
}
