/*
 * Disables social buttons while the current network is OK, and re-evaluates the state after each
 * login or logout. Start subscribes after the base Start's first UpdateState, and OnDestroy
 * unsubscribes the same handlers.
 */
using Social;
using Zenject;

namespace BottomPanel
{
    public abstract class BaseSocialButton : BaseButton
    {
        [Inject]
        protected readonly ISocialController _socialController;

        public override void UpdateState()
        {
            var isOdkClient = _socialController.GetCurrentType() == SocialNetworkType.OK;
            // Any network type other than OK makes the button active.
            SetActive(!isOdkClient);
        }

        protected override void Start()
        {
            base.Start();
            _socialController.OnLoginFinished += OnLoginFinished;
            _socialController.OnLogoutFinished += OnLogoutFinished;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _socialController.OnLoginFinished -= OnLoginFinished;
            _socialController.OnLogoutFinished -= OnLogoutFinished;
        }

        private void OnLoginFinished(Social.LoginResponse response)
        {
            UpdateState();
        }

        private void OnLogoutFinished()
        {
            UpdateState();
        }

    }
}
