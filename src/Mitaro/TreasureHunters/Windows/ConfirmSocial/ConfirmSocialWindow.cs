/*
 * Asks the user to confirm logging in to one social network and shows that network's icon. The
 * login button first logs out of the current session; the logout event triggers a login to the
 * requested network, and the login event ends the wait and closes the window whatever the result.
 * While waiting, the spinner replaces the button and the user cannot close the window. All three
 * steps are driven by controller events attached in Initialize and detached in OnClose.
 */
using System;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.ConfirmSocial
{
    public class ConfirmSocialWindow : BaseWindow
    {
        #region Inject

        [Inject] private ISocialController _socialController;
        [Inject] private Analytics.Main.IMainAnalyticsController _mainAnalyticsController;

        #endregion

        [Serializable]
        public class SocialIconData
        {
            public SocialNetworkType SocialType;
            public string SpriteName;
        }

        [SerializeField] private tk2dSprite _socialIcon;

        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _spinner;

        private ConfirmSocialWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            // Both handlers must be attached before the button can be pressed, since every step
            // after the button press arrives through these events.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _socialController.OnLogoutFinished += OnSocialLogoutFinished;
            base.Initialize(@params);
            _params = @params as ConfirmSocialWindowParams;
            _socialIcon.SetSprite(GetSocialSpriteName(_params.SocialType));
            _button.SetActive(true);
            _spinner.SetActive(false);
        }

        public override void OnClose()
        {
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            _socialController.OnLogoutFinished -= OnSocialLogoutFinished;
            base.OnClose();
        }

        /// <summary>
        /// Only DoneInvitableFriends counts as success, but every result closes the window.
        /// </summary>
        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            switch (loginResponse.Code)
            {
                case LoginResponse.LoginCode.DoneInvitableFriends:
                    FinishIndication(true);
                    break;
                default:
                    FinishIndication(false);
                    break;
            }
            _windowsController.CloseWindow(WindowType.ConfirmSocial, true, false);
        }

        private void OnSocialLogoutFinished()
        {
            // Second step of the button flow: once the logout has finished, logs in to the network
            // named in the params.
            _socialController.Login(_params.SocialType, null, false);
        }

        private void StartIndication()
        {
            // Locks closing so that the logout and login chain runs to its end.
            _isUserCanCloseWindow = false;
            _button.SetActive(false);
            _spinner.SetActive(true);
        }

        private void FinishIndication(bool value)
        {
            _isUserCanCloseWindow = true;
        }

        private void LoginButtonClick()
        {
            // When offline, opens the NoInternet window and leaves the button active, with no
            // logout started.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            StartIndication();
            _socialController.Logout(null);
        }

        /// <summary>
        /// Unknown types give an empty sprite name.
        /// </summary>
        private string GetSocialSpriteName(SocialNetworkType socialType)
        {
            switch (socialType)
            {
                case SocialNetworkType.Facebook:
                {
                    return "icon_FB";
                }
                case SocialNetworkType.OK:
                {
                    return "icon_OK";
                }
                case SocialNetworkType.VK:
                {
                    return "icon_VK";
                }
                default:
                {
                    return string.Empty;
                }
            }
        }
    }
}
