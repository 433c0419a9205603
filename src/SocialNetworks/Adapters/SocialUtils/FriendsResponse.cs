// The game's own code, written from its callers: the adapters fill Friends on success; the social
// loginer stores them in the social model.
using System.Collections.Generic;

namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Answer to a friends request: the common code and text, and the friends on success.
    /// </summary>
    public class FriendsResponse : Response
    {
        public List<SocialProfile> Friends;
    }
}
