/*
 * Lets the player open the game's community page on a social network from settings, logging in
 * first when needed. OpenSocialGroup routes each request. Offline it shows NoInternet; the network
 * already logged in opens its page; another network asks for confirmation. With no login it starts
 * one and hides the buttons behind a spinner. OnSocialLoginFinished then resumes the request and
 * brings the buttons back.
 */
using Social;
using UnityEngine;
using Zenject;

namespace Windows.Settings
{
    public class CommunitiesGroup : MonoBehaviour
    {
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly ISocialController _socialController;
        [Inject] private readonly Rewards.IRewardsController _rewardsController;

        #region inspector variables
        [SerializeField] private GameObject _ruButtonsGroup;
        [SerializeField] private GameObject _enButtonsGroup;
        [SerializeField] private GameObject _spinner;
        #endregion

        private bool _isInjected;

        /// <summary>
        /// Unity runs OnEnable before Start, so the first activation is skipped there and replayed
        /// from here; later activations run OnEnable directly.
        /// </summary>
        private void Start()
        {
            _isInjected = true;
            OnEnable();
        }

        private void OnEnable()
        {
            if (!_isInjected)
                return;

            SwitchButtonsGroup(true);
            _spinner.SetActive(false);
            _socialController.OnLoginFinished += OnSocialLoginFinished;
        }

        private void OnDisable()
        {
            // Removing a handler that was never added has no effect, so this also works when the
            // skipped first OnEnable never subscribed.
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
        }

        private void FbButtonClick()
        {
            OpenSocialGroup(SocialNetworkType.Facebook);
        }

        private void OkButtonClick()
        {
            OpenSocialGroup(SocialNetworkType.OK);
        }

        private void VkButtonClick()
        {
            OpenSocialGroup(SocialNetworkType.VK);
        }

        /// <summary>
        /// Opens the page of whichever network the controller now reports; None turns this into a
        /// no-op.
        /// </summary>
        private void OpenSocialGroupForCurrentSocial()
        {
            OpenSocialGroup(_socialController.GetCurrentType());
        }

        private void OpenSocialGroup(SocialNetworkType socialType)
        {
            if (socialType == SocialNetworkType.None)
                return;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            // Under a login only the network already in use opens directly; one network type opens
            // the in-game VkGroup window instead of a browser page.
            if (_socialController.IsLogined())
            {
                if (_socialController.GetCurrentType() == socialType)
                {
                    switch (socialType)
                    {
                        case SocialNetworkType.Facebook:
                            Application.OpenURL("https://www.facebook.com/example-game-page");
                            break;
                        case SocialNetworkType.OK:
                            Application.OpenURL("http://ok.ru/group/00000000000000");
                            break;
                        case SocialNetworkType.VK:
                            _windowsController.OpenWindow(WindowType.VkGroup, null);
                            break;
                    }
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocial.ConfirmSocialWindowParams(socialType));
                }
            }
            else
            {
                // The request pauses here, and OnSocialLoginFinished picks it up when the
                // controller reports the login result.
                _socialController.Login(socialType, null, false);
                SwitchButtonsGroup(false);
                _spinner.SetActive(true);
            }
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // On a successful login with a reward token, Settings closes and the current network's
            // group opens. Without the token, the response's network is retried. The buttons are
            // restored in every case.
            if (loginResponse.Code == (int)ResponseCodes.AccessGranted)
            {
                if (loginResponse.RewardToken)
                {
                    _windowsController.CloseWindow(WindowType.Settings, true, false);
                    OpenSocialGroupForCurrentSocial();
                }
                else
                {
                    // Re-entering with the response's network takes the direct-open branch if the
                    // controller now reports a login with that network.
                    OpenSocialGroup(loginResponse.Type);
                }
            }

            SwitchButtonsGroup(true);
            _spinner.SetActive(false);
        }

        private void SwitchButtonsGroup(bool value)
        {
            // false hides both groups; true shows only the group matching the current language, so
            // any language other than RU or EN shows neither.
            _ruButtonsGroup.SetActive(value ? global::Language.LanguageController.CurrentLanguage == global::Language.LangType.RU : false);
            _enButtonsGroup.SetActive(value ? global::Language.LanguageController.CurrentLanguage == global::Language.LangType.EN : false);
        }
    }
}
