// The game's own code, written from its callers: SocialNetworksInstaller binds it (non-lazy) beside the
// SocialNetworkLoginButtonHasBeenClicked signal it declares.
using System;
using SocialNetworks.Signals;
using Zenject;

namespace SocialNetworks.Buttons
{
    /// <summary>
    /// Starts the login of the network whose button was clicked, with the origin the button gives.
    /// </summary>
    public class SocialButtonsListener : IInitializable, IDisposable
    {
        private SocialNetworkLoginButtonHasBeenClicked _buttonHasBeenClicked;
        private readonly ISocialLoginer _socialLoginer;

        public SocialButtonsListener(SocialNetworkLoginButtonHasBeenClicked buttonHasBeenClicked, ISocialLoginer socialLoginer)
        {
            _buttonHasBeenClicked = buttonHasBeenClicked;
            _socialLoginer = socialLoginer;
        }

        public void Initialize()
        {
            _buttonHasBeenClicked += OnButtonHasBeenClicked;
        }

        public void Dispose()
        {
            _buttonHasBeenClicked -= OnButtonHasBeenClicked;
        }

        private void OnButtonHasBeenClicked(SocialNetworkId socialNetworkId, SocialLoginOrigin origin)
        {
            _socialLoginer.Login(socialNetworkId, origin, response => { });
        }
    }
}
