/*
 * Bottom-panel invite button. Its content is hidden while the social model's network is Ok and
 * shown otherwise, refreshed on initialize and after every finished login process. A click opens
 * the invite-friends window when logged in, or the auth window with the Invite origin otherwise.
 * Both windows get empty callbacks, so nothing follows from here when they close.
 */
using Models.Roots.Players.Social;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Signals;
using UnityEngine;
using Utils;
using Windows;
using Windows.Auth;
using Windows.InviteFriends;
using Zenject;

namespace Scenes.Modules.BottomPanels
{
    public class InviteButton : MonoBeh
    {
        [Inject] private LoginProcessHasBeenFinished _loginProcessHasBeenFinished;
        [Inject] private SocialModel _socialModel;

        [SerializeField] private tk2dUIItem _uiItem;
        [SerializeField] private GameObject _contentGameObject;

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnClick += OnButtonClick;
            _loginProcessHasBeenFinished += OnAuthProcessHasBeenFinished;
            UpdateButton();
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnButtonClick;
            _loginProcessHasBeenFinished -= OnAuthProcessHasBeenFinished;
        }

        /// <summary>
        /// The response is ignored, so the refresh also happens after a failed login.
        /// </summary>
        private void OnAuthProcessHasBeenFinished(Response response)
        {
            UpdateButton();
        }

        private void UpdateButton()
        {
            _contentGameObject.SetActive(_socialModel.SocialNetworkId != SocialNetworkId.Ok);
        }

        private void OnButtonClick()
        {
            if (_socialModel.IsLogined())
                WindowsManager.OpenWindow(WindowId.InviteFriends, new InviteFriendsWindowParams(CallReason.Classic, () => { }));
            else
                WindowsManager.OpenWindow(WindowId.Auth, new AuthWindowParams(SocialLoginOrigin.Invite, true, () => { }));
        }
    }
}
