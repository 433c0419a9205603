/*
 * Shows the Play Games sign-in state and offers either a login button or an achievements button.
 * Setup subscribes to the login-finished signal and to both button clicks, then draws the content
 * once. Teardown removes the same three handlers. UpdateContent asks
 * PlayGamesPlatform.Instance.IsAuthenticated() each time it runs, so the window keeps no sign-in
 * state of its own and redraws whenever a login attempt finishes.
 */
using GooglePlayGames;
using GooglePlayGames.Signals;
using Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Zenject;

namespace Windows.Gpg
{
    public class GpgWindow : Window
    {
        [Inject] private readonly GpgLoginer _gpgLoginer = null;
        /// <summary>
        /// Optional injection: when the container has no binding for this signal, the field keeps
        /// its null default.
        /// </summary>
        [InjectOptional] private GpgLoginProcessHasBeenFinished _gpgLoginProcessHasBeenFinished = null;

        [SerializeField] private TextMeshPro _messageTextMesh = null;
        [SerializeField] private tk2dUIItem _loginButtonUiItem = null;
        [SerializeField] private tk2dUIItem _achievementsButtonUiItem = null;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            _gpgLoginProcessHasBeenFinished += OnGpgLoginProcessHasBeenFinished;
            _loginButtonUiItem.OnClick += OnLoginButtonClick;
            _achievementsButtonUiItem.OnClick += OnAchievementsButtonClick;

            UpdateContent();
        }

        public override void Teardown()
        {
            base.Teardown();

            _gpgLoginProcessHasBeenFinished -= OnGpgLoginProcessHasBeenFinished;
            _loginButtonUiItem.OnClick -= OnLoginButtonClick;
            _achievementsButtonUiItem.OnClick -= OnAchievementsButtonClick;
        }

        /// <summary>
        /// Exactly one of the two buttons is visible. The login button shows while signed out and
        /// the achievements button while signed in, and the message text is picked to match.
        /// </summary>
        private void UpdateContent()
        {
            var isAuthenticated = PlayGamesPlatform.Instance.IsAuthenticated();

            _messageTextMesh.text = isAuthenticated
                ? Localization.GetString(LocalizationStringId.GPGWindowMessageActive)
                : Localization.GetString(LocalizationStringId.GPGWindowMessageInactive);

            _loginButtonUiItem.gameObject.SetActive(!isAuthenticated);
            _achievementsButtonUiItem.gameObject.SetActive(isAuthenticated);
        }

        private void OnLoginButtonClick()
        {
            _gpgLoginer.Login();
        }

        /// <summary>
        /// isSuccess is ignored and the platform state is read again instead, so a failed login
        /// leaves the login button showing.
        /// </summary>
        private void OnGpgLoginProcessHasBeenFinished(bool isSuccess)
        {
            UpdateContent();
        }

        /// <summary>
        /// Sign-in is checked again at click time, so the achievements UI is only requested while
        /// the platform reports an authenticated user.
        /// </summary>
        private static void OnAchievementsButtonClick()
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                UnityEngine.Social.ShowAchievementsUI();
            }
        }
    }
}
