/*
 * Settings panel buttons that open the game's community pages on Facebook, OK or VK. A tap first
 * checks connectivity. It then opens the page for the network the player is logged into, asks for
 * confirmation when a different network is logged in, or starts a login and shows a spinner. The
 * login-finished event, subscribed while the component is enabled, continues to the page on
 * success and always restores the buttons. Start marks injection as done and replays OnEnable,
 * because the first OnEnable runs before Start and is skipped.
 */
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Windows.ConfirmSocial;

namespace Mitaro.TreasureHunters.Windows.Settings
{
    public class CommunitiesGroup : MonoBehaviour
    {
        [Inject]
        private readonly IWindowsController _windowsController;
        [Inject]
        private readonly ISocialController _socialController;
        [Inject]
        private readonly IRewardsController _rewardsController;

        [SerializeField]
        private GameObject _ruButtonsGroup;
        [SerializeField]
        private GameObject _enButtonsGroup;
        [SerializeField]
        private GameObject _spinner;

        private bool _isInjected;

        private void Start()
        {
            this._isInjected = true;
            this.OnEnable();
        }

        private void OnEnable()
        {
            if (!this._isInjected)
                return;

            this.SwitchButtonsGroup(true);
            this._spinner.SetActive(false);
            this._socialController.OnLoginFinished += this.OnSocialLoginFinished;
        }

        private void OnDisable()
        {
            this._socialController.OnLoginFinished -= this.OnSocialLoginFinished;
        }

        private void FbButtonClick()
        {
            this.OpenSocialGroup(SocialNetworkType.Facebook);
        }

        private void OkButtonClick()
        {
            this.OpenSocialGroup(SocialNetworkType.OK);
        }

        private void VkButtonClick()
        {
            this.OpenSocialGroup(SocialNetworkType.VK);
        }

        private void OpenSocialGroupForCurrentSocial()
        {
            this.OpenSocialGroup(this._socialController.GetCurrentType());
        }

        private void OpenSocialGroup(SocialNetworkType socialType)
        {
            // None is ignored, which covers OpenSocialGroupForCurrentSocial when the controller
            // reports no current network.
            if (socialType == SocialNetworkType.None)
                return;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                this._windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }

            if (this._socialController.IsLogined())
            {
                if (this._socialController.GetCurrentType() == socialType)
                {
                    switch (socialType)
                    {
                        case SocialNetworkType.Facebook:
                            Application.OpenURL("https://community-page.example/group-fb");
                            break;
                        case SocialNetworkType.OK:
                            Application.OpenURL("http://community-page.example/group-ok");
                            break;
                        case SocialNetworkType.VK:
                            // VK opens an in-game group window instead of a URL.
                            this._windowsController.OpenWindow(WindowType.VkGroup, null);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    this._windowsController.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocialWindowParams(socialType));
                }
            }
            else
            {
                // The buttons stay hidden and the spinner stays visible until
                // OnSocialLoginFinished restores them.
                this._socialController.Login(socialType, null, false);
                this.SwitchButtonsGroup(false);
                this._spinner.SetActive(true);
            }
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Only response code 10 goes on to open a group; any other code just restores the
            // buttons.
            if (loginResponse.Code == 10)
            {
                // With a reward token, the settings window closes first and the group of the
                // now-current network opens; without one, the group of the network named in the
                // response opens.
                if (loginResponse.RewardToken)
                {
                    this._windowsController.CloseWindow(WindowType.Settings, true, false);
                    this.OpenSocialGroupForCurrentSocial();
                }
                else
                    this.OpenSocialGroup(loginResponse.Type);
            }

            this.SwitchButtonsGroup(true);
            this._spinner.SetActive(false);
        }

        private void SwitchButtonsGroup(bool value)
        {
            // False hides both groups. True shows only the group that matches the current
            // language, so any language other than RU or EN shows neither.
            this._ruButtonsGroup.SetActive(value ? LanguageController.CurrentLanguage == LangType.RU : false);
            this._enButtonsGroup.SetActive(value ? LanguageController.CurrentLanguage == LangType.EN : false);
        }
    }
}
