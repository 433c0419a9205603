/*
 * Asks the player to confirm logging in to a given social network and shows that network's icon.
 * The login button needs network. It blocks closing, swaps the button for a spinner and logs out
 * first. The logout-finished handler then logs in to the requested network. The login-finished
 * handler allows closing again and closes the window whatever the result. Both handlers are
 * subscribed in Initialize and removed in OnClose.
 */
using System;
using Analytics_Legacy.Main;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.ConfirmSocial
{
    public class ConfirmSocialWindow : BaseWindow
    {
        [Serializable]
        public class SocialIconData
        {
            public SocialNetworks.SocialNetworkId SocialNetworkId;
            public string SpriteName;
        }

        [Inject] private Social_Legacy.ISocialController _socialController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        
        [SerializeField] private tk2dSprite _socialIcon;
        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _spinner;

        private ConfirmSocialWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _socialController.OnLogoutFinished += OnSocialLogoutFinished;

            base.Initialize(@params);
            
            _params = @params as ConfirmSocialWindowParams;

            _socialIcon.SetSprite(GetSocialSpriteName(_params.SocialNetworkId));

            // Resets the button and spinner to their idle state on each initialization.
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
            // Only response code 10 counts as success; the window closes on either outcome.
            var isSuccess = loginResponse.Code == 10;
            FinishIndication(isSuccess);
            
            WindowsManager.CloseWindow(WindowType.ConfirmSocial);
        }

        private void OnSocialLogoutFinished()
        {
            // Login starts only from here, so it always follows a finished logout.
            _socialController.Login(_params.SocialNetworkId);
        }

        private void StartIndication()
        {
            // Blocks the user from closing while the logout-then-login chain runs;
            // FinishIndication allows closing again.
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
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            StartIndication();
            
            _socialController.Logout();
        }

        private string GetSocialSpriteName(SocialNetworks.SocialNetworkId socialNetworkId)
        {
            switch (socialNetworkId)
            {
                case SocialNetworks.SocialNetworkId.Fb:
                    return "icon_FB";
                case SocialNetworks.SocialNetworkId.Ok:
                    return "icon_OK";
                case SocialNetworks.SocialNetworkId.Vk:
                    return "icon_VK";
                default:
                    // Networks without a case get an empty sprite name.
                    return string.Empty;
            }
        }
    }

    public class ConfirmSocialWindowParams : BaseWindowParams
    {
        public SocialNetworks.SocialNetworkId SocialNetworkId;

        public ConfirmSocialWindowParams(SocialNetworks.SocialNetworkId socialNetworkId)
        {
            SocialNetworkId = socialNetworkId;
        }
    }
}
