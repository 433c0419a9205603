/*
 * Base for bottom-panel buttons that are hidden while the current social network is OK and shown
 * for any other network. The state is recomputed whenever a login or logout finishes, through
 * handlers attached in Start and detached in OnDestroy.
 */
using Mitaro.TreasureHunters.Social;
using Zenject;

namespace Mitaro.TreasureHunters.BottomPanel
{
    public abstract class BaseSocialButton : BaseButton
    {
        [Inject]
        protected readonly ISocialController _socialController;

        public override void UpdateState()
        {
            // Here isActive means the network is OK, so the button's active state is its negation.
            var isActive = _socialController.GetCurrentType() == SocialNetworkType.OK;
            SetActive(!isActive);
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

        private void OnLoginFinished(LoginResponse response)
        {
            UpdateState();
        }

        private void OnLogoutFinished()
        {
            UpdateState();
        }
    }
}
