/*
 * Confirms a switch to a given social network. The login button logs the current account out, the
 * logout event triggers a login to the requested network, and the login event ends the indication
 * and closes the window. The user cannot close the window while the switch is running.
 */
using UnityEngine;
using Zenject;
using Social;

namespace Windows
{
    public class ConfirmSocialWindow : BaseWindow
    {
        [Inject] private ISocialController _socialController;
        [Inject] private IAnalyticsController _analyticsController;

        [SerializeField] private tk2dSprite _socialIcon;
        [SerializeField] private GameObject _button;
        [SerializeField] private GameObject _spinner;

        private ConfirmSocialWindowParams _params;
    
        public override void Initialize(BaseWindowParams @params)
        {
            // The handlers are attached before base.Initialize and detached in OnClose, so they
            // live only while the window is open.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _socialController.OnLogoutFinished += OnSocialLogoutFinished;
            base.Initialize(@params);

            // The params must be a ConfirmSocialWindowParams; any other type leaves _params null,
            // and the next line then throws.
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

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Only response code 10 counts as success, but the window closes whatever the code is.
            bool success = loginResponse.Code == 10;
            FinishIndication(success);
            _windowsController.CloseWindow(WindowType.ConfirmSocial);
        }
        
        private void OnSocialLogoutFinished()
        {
            // Login starts only after logout has finished, and the target network comes from the
            // params given at open.
            _socialController.Login(_params.SocialType);
        }

        private void StartIndication()
        {
            // The window stays uncloseable by the user until a login response arrives.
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
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            StartIndication();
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
            }
            // A network with no icon, such as NULL, gives an empty sprite name.
            return string.Empty;
        }

        [System.Serializable]
        public class SocialIconData
        {
            public SocialNetworkType SocialType;
            public string SpriteName;
        }
    }
}
