/*
 * Chooses which content group the settings window shows and keeps that choice current. Initialize
 * subscribes to language and social events and builds the view, each such event rebuilds it, and
 * OnClose unsubscribes and deactivates all groups. Outside the Menu scene only the map group
 * shows; in Menu, the group depends on whether a social network is current. During a login in
 * Menu, the window's box colliders stay disabled until the login finishes.
 */
using Analytics_Legacy.Main;
using Avatar;
using DG.Tweening;
using Models;
using Scenes;
using Scenes_Legacy;
using Server;
using Social_Legacy;
using Social_Legacy.GoogleResponses;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Windows_Legacy;
using Zenject;

namespace Windows_Legacy.Settings
{
    public class SettingsWindow : BaseWindow
    {
        #region Fields

        [Inject]
        private ISocialController _socialController = null;

        [Inject]
        private AvatarController _avatarController = null;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController = null;

        [SerializeField]
        private ContentGroup _notAuthorizedGroup;

        [SerializeField]
        private ContentGroup _authorizedGroup;

        [SerializeField]
        private ContentGroup _mapGroup;

        #endregion

        #region Publics

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            Languages.Localization.OnLanguageChanged += OnLanguageChanged;

            _socialController.OnLogoutFinished += OnSocialLogoutFinished;
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _socialController.OnLoginStarted += OnLoginStarted;

            UpdateWindow();
            _mainAnalyticsController.SendSettingNavigationEvent();
        }

        public override void OnClose()
        {
            base.OnClose();

            Languages.Localization.OnLanguageChanged -= OnLanguageChanged;


            _socialController.OnLogoutFinished -= OnSocialLogoutFinished;
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            _socialController.OnLoginStarted -= OnLoginStarted;

            _notAuthorizedGroup.SetActive(false);
            _authorizedGroup.SetActive(false);
            _mapGroup.SetActive(false);
        }

        #endregion

        #region Privates

        private void OnLanguageChanged()
        {
            UpdateWindow();
        }

        private void OnSocialLogoutFinished()
        {
            UpdateWindow();
        }

        /// <summary>
        /// Colliders are re-enabled and the view rebuilt whatever the result code, so a failed
        /// login still unlocks the window.
        /// </summary>
        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            SwitchColliders(true);

            var isSuccess = loginResponse.Code == (int)SocialUtilsCode.OK;
            UpdateWindow();

            if (!isSuccess)
            {
                return;
            }
        }

        private void OnLoginStarted()
        {
            SwitchColliders(false);
        }

        /// <summary>
        /// All three groups are deactivated before exactly one is activated, so each help group
        /// gets Dispose before its next Initialize and payment handlers never pile up across
        /// rebuilds. Example: in Menu with Vk current, the authorized group ends active; when
        /// logged out, the not-authorized one does.
        /// </summary>
        private void UpdateWindow()
        {
            _notAuthorizedGroup.SetActive(false);
            _authorizedGroup.SetActive(false);
            _mapGroup.SetActive(false);

            if (ScenesManager_Legacy.CurrentSceneId == SceneId.Menu)
            {
                if (_socialController.GetCurrentType() != SocialNetworkId.Empty)
                {
                    _authorizedGroup.SetActive(true);
                }
                else
                {
                    _notAuthorizedGroup.SetActive(true);
                }
            }
            else
            {
                _mapGroup.SetActive(true);
            }
        }

        /// <summary>
        /// Passing true includes inactive children, so colliders under hidden groups are switched
        /// too; outside Menu, nothing changes.
        /// </summary>
        private void SwitchColliders(bool value)
        {
            if (ScenesManager_Legacy.CurrentSceneId != SceneId.Menu)
            {
                return;
            }

            var colliders = GetComponentsInChildren<BoxCollider>(true);
            foreach (var item in colliders)
            {
                item.enabled = value;
            }
        }

        #endregion
    }
}
