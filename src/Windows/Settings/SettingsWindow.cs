/*
 * Runs the settings window and shows exactly one of three sections: in the menu scene the
 * logged-in or logged-out section, in other scenes the map section. Initialize subscribes to
 * language and login events and picks the section, and each event rebuilds it through
 * UpdateWindow. OnClose unsubscribes and hides all three sections, which disposes their help
 * groups.
 */
using Analytics.Main;
using Avatar;
using Scenes;
using Social;
using Language;
using UnityEngine;
using Zenject;

namespace Windows.Settings
{
    public class SettingsWindow : BaseWindow
    {
        [Inject]
        private ISocialController _socialController;
        
        [Inject]
        private AvatarController _avatarController;

        [Inject]
        private IScenesController _scenesController;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;
        
        #region inspector variables
        [SerializeField] private ContentGroup _notAuthorizedGroup;
        [SerializeField] private ContentGroup _authorizedGroup;
        [SerializeField] private ContentGroup _mapGroup;
        #endregion

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            // Each of these four subscriptions is undone in OnClose.
            LanguageController.OnLanguageChanged += OnLanguageChanged;
            _socialController.OnLogoutFinished += OnSocialLogoutFinished;
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _socialController.OnLoginStarted += OnLoginStarted;
            UpdateWindow();
            _mainAnalyticsController.SendSettingNavigationEvent();
        }

        public override void OnClose()
        {
            base.OnClose();
            
            LanguageController.OnLanguageChanged -= OnLanguageChanged;
            _socialController.OnLogoutFinished -= OnSocialLogoutFinished;
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            _socialController.OnLoginStarted -= OnLoginStarted;
            _notAuthorizedGroup.SetActive(false);
            _authorizedGroup.SetActive(false);
            _mapGroup.SetActive(false);
        }

        private void OnLanguageChanged()
        {
            UpdateWindow();
        }

        private void OnSocialLogoutFinished()
        {
            UpdateWindow();
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Colliders turned off in OnLoginStarted come back before the window is rebuilt,
            // whatever the login result.
            SwitchColliders(true);
            
            bool isSocLoginRequired = loginResponse.Code == (int)ResponseCodes.AccessGranted;
            
            UpdateWindow();
            
            if (!isSocLoginRequired)
            {
                return;
            }
        }

        private void OnLoginStarted()
        {
            SwitchColliders(false);
        }

        private void UpdateWindow()
        {
            // Hiding all three first keeps each section's SetActive calls paired, so a section is
            // disposed before it is shown again and its help group never adds the payment handlers
            // twice.
            _notAuthorizedGroup.SetActive(false);
            _authorizedGroup.SetActive(false);
            _mapGroup.SetActive(false);
            if(_scenesController.CurrentScene == SceneId.Menu)
            {
                // Any network type other than None counts as logged in.
                if(_socialController.GetCurrentType() != SocialNetworkType.None)
                    _authorizedGroup.SetActive(true);
                else
                    _notAuthorizedGroup.SetActive(true);
            }
            else
            {
                _mapGroup.SetActive(true);
            }
        }
        
        /// <summary>
        /// Acts only in the menu scene; the true argument also reaches BoxColliders on inactive
        /// children.
        /// </summary>
        private void SwitchColliders(bool value)
        {
            if (_scenesController.CurrentScene != SceneId.Menu)
                return;
            
            BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>(true);

            foreach (BoxCollider col in colliders)
                col.enabled = value;
        }
    }
}
