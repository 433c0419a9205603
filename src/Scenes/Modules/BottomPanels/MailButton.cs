using SelmeTo.Syncronization;
using Models.Roots.Players.Social;
using PostMessages.Acceptor.Signals;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Signals;
using TMPro;
using UnityEngine;
using Utils;
using Windows;
using Windows.Auth;
using Windows.Mail;
using Zenject;
using Response = SocialNetworks.Adapters.SocialUtils.Response;

namespace Scenes.Modules.BottomPanels
{
    /// <summary>
    /// Shows the mail state and unread-message count, refreshed on successful sync, logout or an
    /// accepted message.
    /// </summary>
    public class MailButton : MonoBeh
    {
        [Inject] private readonly SocialModel _socialModel;
        [Inject] private SyncProcessHasBeenFinished _syncProcessHasBeenFinished;
        [Inject] private LogoutProcessHasBeenFinished _logoutProcessHasBeenFinished;
        [Inject] private PostMessageHasBeenAccepted _postMessageHasBeenAccepted;

        [SerializeField] private tk2dUIItem _uiItem;
        [SerializeField] private GameObject _countGameObject;
        [SerializeField] private TextMeshPro _countTextMesh;
        [SerializeField] private GameObject _activeStateGameObject;
        [SerializeField] private GameObject _inactiveStateGameObject;

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnClick += OnButtonClick;
            _syncProcessHasBeenFinished += OnSyncProcessHasBeenFinished;
            _logoutProcessHasBeenFinished += OnLogoutProcessHasBeenFinished;
            _postMessageHasBeenAccepted += OnPostMessageHasBeenAccepted;
            UpdateButton();
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnButtonClick;
            _syncProcessHasBeenFinished -= OnSyncProcessHasBeenFinished;
            _logoutProcessHasBeenFinished -= OnLogoutProcessHasBeenFinished;
            _postMessageHasBeenAccepted -= OnPostMessageHasBeenAccepted;
        }

        private void OnButtonClick()
        {
            // With no social network, the auth window opens instead of mail.
            if (_socialModel.SocialNetworkId == SocialNetworks.SocialNetworkId.None)
                WindowsManager.OpenWindow(WindowId.Auth, new AuthWindowParams(SocialNetworks.SocialLoginOrigin.Mail, true, () => { }));
            else
                WindowsManager.OpenWindow(WindowId.Mail, new MailWindowParams());
        }

        private void UpdateButton()
        {
            var isLogined = _socialModel.SocialNetworkId != SocialNetworks.SocialNetworkId.Ok;
            _activeStateGameObject.SetActive(isLogined);
            _inactiveStateGameObject.SetActive(!isLogined);
            if (isLogined)
            {
                var postMessagesCount = _socialModel.GetPostMessagesCount();
                // A count of 0 hides the badge, and any other count is shown as its number.
                var hasMessage = postMessagesCount == 0;
                _countGameObject.SetActive(!hasMessage);
                if (!hasMessage)
                    _countTextMesh.text = postMessagesCount.ToString();
            }
        }

        private void OnSyncProcessHasBeenFinished(Response response)
        {
            // A failed sync leaves the button as it was.
            if (response.IsSuccess)
                UpdateButton();
        }

        private void OnLogoutProcessHasBeenFinished()
        {
            UpdateButton();
        }

        private void OnPostMessageHasBeenAccepted()
        {
            UpdateButton();
        }
    }
}
