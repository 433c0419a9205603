/*
 * Request panel that asks friends for lives. Initialize shows the VK or Facebook friend list and
 * subscribes to the post-message result. VK sends to the one clicked friend, and Facebook sends to
 * every selected friend. Each send hides the content behind a spinner and logs an analytics event
 * with the recipient count. When the result arrives the content returns. A VK failure takes the
 * recipients out of the completed list, and a Facebook success moves them from selected to invited
 * and closes the request window.
 */
using System.Linq;
using UnityEngine;
using Zenject;
using Social;
using Language;

namespace Windows {
    public class LivesRequestGroup : RequestGroup
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private GameObject _spinner;
    
        private LivesRequestGroupParams _params;

        public override void Initialize(BaseRequestGroupParams @params) {
            // The params are expected to be LivesRequestGroupParams, because each send reads their
            // CallReason.
            _params = @params as LivesRequestGroupParams;
            UpdateGroups();
            // The handler is removed in OnDestroy.
            _socialController.OnSendMessageWithAppRequestFinished += OnSendMessageFinished;
        }

        private void OnDestroy() {
            _socialController.OnSendMessageWithAppRequestFinished -= OnSendMessageFinished;
        }

        protected override void OnVKSlotClick(string uid) {
            // When offline, the NoInternet window opens and nothing is sent, so the spinner never
            // appears.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            _content.SetActive(false);
            _spinner.SetActive(true);
            // VK messages use the Russian text and Facebook messages the English one.
            string text = LanguageController.GetText(LangElement.lifeFromFriends, LangType.RU);
            InviteData data = new InviteData(text, "https://vk.com/example_game") {UserIds = new []{uid}};
            _socialController.SendPostMessageWithAppRequest(data, PostMessageType.Lives);
            // For VK the reported count is always 1, since only the clicked friend is sent.
            _analyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason, data.UserIds.Length);
        }
        
        protected override void OnFBSendButtonClick() {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            _content.SetActive(false);
            _spinner.SetActive(true);
            string text = LanguageController.GetText(LangElement.lifeFromFriends, LangType.EN);
            InviteData data = new InviteData(text, "https://apps.facebook.com/example_game") {
                UserIds = _fbGroup.SelectedFriends.ToArray()
            };
            _socialController.SendPostMessageWithAppRequest(data, PostMessageType.Lives);
            _analyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason, data.UserIds.Length);
        }

        private void OnSendMessageFinished(InviteData inviteData, PostMessageType messageType, bool isSuccess) {
            _content.SetActive(true);
            _spinner.SetActive(false);
            if (!isSuccess) {
                switch (_socialController.GetCurrentType()) {
                    case SocialNetworkType.VK:
                        // Only VK failures are handled, and other networks just get the content
                        // back. The IDs sent are removed from CompletedFriends and the list is
                        // redrawn.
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
            }
        }
    }
}
