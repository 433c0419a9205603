/*
 * Base of all request data; PrepareBaseMessage copies Id into the outgoing message's ppid.
 */
using SocialNetworks;

namespace SelmeTo
{
    public class BaseRequestData
    {
        public string Id;

        public BaseRequestData()
        {
        }

        /// <summary>
        /// Fb, Ok and Vk map to their short keys, and any other id falls back to "fb".
        /// </summary>
        protected string GetNetworkKey(SocialNetworkId networkId)
        {
            switch (networkId)
            {
                case SocialNetworkId.Fb: return "fb";
                case SocialNetworkId.Ok: return "ok";
                case SocialNetworkId.Vk: return "vk";
                default: return "fb";
            }
        }
    }
}
