/*
 * Signal raised by the Fail stage's repeat button, carrying the network to retry.
 */
using SocialNetworks;
using Zenject;

namespace Windows.Auth.Signals
{
    public class FailStageRepeatButtonHasBeenClicked : Signal<FailStageRepeatButtonHasBeenClicked, SocialNetworkId>
    {
    }
}
