/*
 * Routes taps on the settings screen's community buttons. Each chosen network passes connectivity
 * and login checks before its group opens, and a login started here resumes the same routing when
 * the social controller reports it finished. While that login runs, the language buttons are
 * hidden behind a spinner. The login subscription exists only while the object is enabled, so
 * every login completion reported in that time is handled, including ones started by other
 * screens.
 */
using Models;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Windows_Legacy.ConfirmSocial;
using Zenject;

namespace Windows_Legacy.Settings
{
    public class CommunitiesGroup : MonoBehaviour
    {
        #region Fields

        [Inject]
        private readonly ISocialController _socialController;

        [Inject]
        private readonly Rewards_Legacy.IRewardsController _rewardsController;

        [SerializeField]
        private GameObject _ruButtonsGroup;

        [SerializeField]
        private GameObject _enButtonsGroup;

        [SerializeField]
        private GameObject _spinner;

        /// <summary>
        /// Start sets this and replays OnEnable. Unity runs OnEnable before Start on first
        /// activation, so that first pass returns early; later re-enables run straight through.
        /// </summary>
        private bool _isInjected = false;

        #endregion

        #region Mono

        private void Start()
        {
            _isInjected = true;
            OnEnable();
        }

        private void OnEnable()
        {
            if (!_isInjected)
            {
                return;
            }

            SwitchButtonsGroup(true);
            _spinner.SetActive(false);

            _socialController.OnLoginFinished += OnSocialLoginFinished;
        }

        private void OnDisable()
        {
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
        }

        #endregion

        #region Privates

        private void FbButtonClick()
        {
            OpenSocialGroup(SocialNetworkId.Fb);
        }

        private void OkButtonClick()
        {
            OpenSocialGroup(SocialNetworkId.Ok);
        }

        private void VkButtonClick()
        {
            OpenSocialGroup(SocialNetworkId.Vk);
        }

        private void OpenSocialGroupForCurrentSocial()
        {
            OpenSocialGroup(_socialController.GetCurrentType());
        }

        /// <summary>
        /// Empty does nothing. With no network, the NoInternet window opens. If logged in to the
        /// same network, its group opens: Fb and Ok as pages, Vk through the VkGroup window. If
        /// logged in to another network, the confirmation window opens with the requested id. If
        /// logged out, that login starts and the spinner shows.
        /// </summary>
        private void OpenSocialGroup(SocialNetworkId socialNetworkId)
        {
            if (socialNetworkId == SocialNetworkId.Empty)
            {
                return;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            if (_socialController.IsLogined())
            {
                if (_socialController.GetCurrentType() == socialNetworkId)
                {
                    switch (socialNetworkId)
                    {
                        case SocialNetworkId.Fb:
                            Application.OpenURL("https://community.example/facebook-group");
                            break;

                        case SocialNetworkId.Ok:
                            Application.OpenURL("https://community.example/ok-group");
                            break;

                        case SocialNetworkId.Vk:
                            WindowsManager.OpenWindow(WindowType.VkGroup);
                            break;
                    }
                }
                else
                {
                    WindowsManager.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocialWindowParams(socialNetworkId));
                }
            }
            else
            {
                _socialController.Login(socialNetworkId, null);
                SwitchButtonsGroup(false);
                _spinner.SetActive(true);
            }
        }

        /// <summary>
        /// Only an OK code reopens a group, but every outcome restores the buttons and hides the
        /// spinner. Example: Vk is tapped while logged out and the login succeeds without
        /// RewardToken. OpenSocialGroup(Vk) runs again, finds Vk current and opens the VkGroup
        /// window. With RewardToken, the Settings window closes first and the current network is
        /// used.
        /// </summary>
        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            if (loginResponse.Code == (int)SocialUtilsCode.OK)
            {
                if (loginResponse.RewardToken)
                {
                    WindowsManager.CloseWindow(WindowType.Settings, true);

                    OpenSocialGroupForCurrentSocial();
                }
                else
                {
                    OpenSocialGroup(loginResponse.SocialNetworkId);
                }
            }

            SwitchButtonsGroup(true);
            _spinner.SetActive(false);
        }

        /// <summary>
        /// True shows only the group for the current language, Ru or En, so any other language
        /// shows neither; false hides both.
        /// </summary>
        private void SwitchButtonsGroup(bool value)
        {
            _ruButtonsGroup.SetActive(value ? Languages.Localization.CurrentLanguage == Localizations.LanguageId.Ru : false);
            _enButtonsGroup.SetActive(value ? Languages.Localization.CurrentLanguage == Localizations.LanguageId.En : false);
        }

        #endregion
    }
}
