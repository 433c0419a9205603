/*
 * Signal carrying an app-request result and its recipient count.
 */
using SocialNetworks.Adapters.SocialUtils;
using Zenject;

namespace SocialNetworks.Modules.RequestSender.Signals
{
    public class SocialRequestHasBeenFinished : Signal<SocialRequestHasBeenFinished, Response, int>
    {
    }
}
