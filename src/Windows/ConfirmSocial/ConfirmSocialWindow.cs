/*
 * Confirms login to a given social network: it shows that network's icon, and the button logs the
 * user out of the current network and then in to the given one. Login and logout results arrive as
 * social controller events subscribed in Initialize and removed in OnClose. While the switch runs,
 * the button is replaced by a spinner and the user can't close the window; once login reports
 * back, closing is allowed again and the window closes.
 */
using System;
using Social;
using UnityEngine;
using Zenject;
using Analytics.Main;

namespace Windows.ConfirmSocial
{
    public class ConfirmSocialWindow : BaseWindow
    {
        [Serializable] public class SocialIconData
        {
            public SocialNetworkType SocialType;
            public string SpriteName;
        }

        [Inject] private ISocialController _socialController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;

        [SerializeField] private tk2dSprite _socialIcon;
        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _spinner;

        private ConfirmSocialWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            // Both handlers are subscribed before base.Initialize so results that arrive at any
            // point while the window is open are caught.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _socialController.OnLogoutFinished += OnSocialLogoutFinished;
            
            base.Initialize(@params);
            _params = @params as ConfirmSocialWindowParams;
            _socialIcon.SetSprite(GetSocialSpriteName(_params.SocialType));
            
            // Resets the button and spinner, as a window may be shown again after an earlier
            // switch.
            _button.SetActive(true);
            _spinner.SetActive(false);
        }

        public override void OnClose()
        {
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            _socialController.OnLogoutFinished -= OnSocialLogoutFinished;
            
            base.OnClose();
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            var isSuccess = loginResponse.Code == 10;
            FinishIndication(isSuccess);
            // Closes whether or not the response code matched, after closing has been allowed
            // again.
            _windowsController.CloseWindow(WindowType.ConfirmSocial);
            
        }

        private void OnSocialLogoutFinished()
        {            
            // Login starts only after logout finishes, so the new session doesn't overlap the old
            // one.
            _socialController.Login(_params.SocialType);
        }

        private void StartIndication()
        {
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
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            StartIndication();
            // The logout result drives the rest through OnSocialLogoutFinished and
            // OnSocialLoginFinished.
            _socialController.Logout();
        }

        private string GetSocialSpriteName(SocialNetworkType socialType)
        {
            switch (socialType)
            {
                case SocialNetworkType.Facebook:
                    return "icon_FB";
                case SocialNetworkType.OK:
                    return "icon_OK";
                case SocialNetworkType.VK:
                    return "icon_VK";
                default:
                    // Unknown types give an empty sprite name.
                    return string.Empty;
            }
        }
    }
}
