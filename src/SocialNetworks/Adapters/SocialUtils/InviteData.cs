// The game's own code, written from its callers: the invite, lives and moves windows build it with a
// message, a link and the friends' ids; the adapters read UserIds and GetData.
using System.Collections.Generic;

namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Invite text and link with optional per-network overrides; UserIds must be set before an
    /// invite is sent.
    /// </summary>
    public class InviteData
    {
        public readonly Dictionary<SocialNetworkId, string> MessageSet = new Dictionary<SocialNetworkId, string>();
        public readonly Dictionary<SocialNetworkId, string> LinkSet = new Dictionary<SocialNetworkId, string>();
        public string[] UserIds;

        private readonly string _message;
        private readonly string _link;

        public InviteData(string message, string link)
        {
            _message = message;
            _link = link;
        }

        /// <summary>
        /// A per-network entry wins over the common one.
        /// </summary>
        public void GetData(SocialNetworkId id, out string message, out string link)
        {
            if (!MessageSet.TryGetValue(id, out message))
            {
                message = _message;
            }
            if (!LinkSet.TryGetValue(id, out link))
            {
                link = _link;
            }
        }
    }
}
