/*
 * Stage setup argument holding the network that the Process, Fail and Success stages display.
 */
using SocialNetworks;
using Utils.State;

namespace Windows.Auth
{
    public class StateParams : IStateParams
    {
        public readonly SocialNetworkId SocialNetworkId;
        public StateParams(SocialNetworkId socialNetworkId)
        {
            SocialNetworkId = socialNetworkId;
        }
    }
}
