/*
 * The Google Play Games window. It shows the signed-in or signed-out group from the platform's
 * authentication state. It starts a manual login that shows a spinner until the login callback
 * arrives. It opens the achievements screen. Opening the window sends an analytics event.
 */
using GooglePlayGames;
using GPG;
using UnityEngine;
using Analytics.Main;
using UnityEngine.SocialPlatforms;
using Utils;
using Zenject;

namespace Windows.GooglePlayGames
{
    public class GPGWindow : BaseWindow
    {
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly IGPGController _gpgController;
        
        [SerializeField] private GameObject _noAuthorizedGroup;
        [SerializeField] private GameObject _authorizedGroup;
        [SerializeField] private GameObject _spinner;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            UpdateGroups();
            
            _mainAnalyticsController.SendOpenWindowGameServicesEvent();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void UpdateGroups()
        {
            // The platform is asked directly each time, so the groups follow the real state.
            var isAuthorized = PlayGamesPlatform.Instance.IsAuthenticated();
            
            _noAuthorizedGroup.SetActive(!isAuthorized);
            _authorizedGroup.SetActive(isAuthorized);
        }
        
        private void LoginButtonClick()
        {
            // Without Google Play Games installed, the button does nothing.
            if (!_gpgController.IsGPGInstalled())
            {
                return;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline logins open the NoInternet window instead of trying.
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            // Both groups are hidden while the spinner runs, so nothing can be pressed twice.
            _spinner.SetActive(true);
            _noAuthorizedGroup.SetActive(false);
            _authorizedGroup.SetActive(false);
            
            _gpgController.Login(new GPGLoginParams(OnLoginFinished, GPGLoginCallReason.Manually));
        }

        private void AchievementsButtonClick()
        {
            if (!_gpgController.IsGPGInstalled())
            {
                return;
            }
            
            UnityEngine.Social.ShowAchievementsUI();
            _mainAnalyticsController.SendAchieveGameServicesEvent();
        }
        
        /// <summary>
        /// The success flag is not needed, because UpdateGroups reads the authentication state
        /// again.
        /// </summary>
        private void OnLoginFinished(bool isSuccess)
        {
            _spinner.SetActive(false);
            
            UpdateGroups();
        }
    }
}
