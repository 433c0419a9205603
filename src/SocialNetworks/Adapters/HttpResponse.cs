// The game's own code, written from its callers: the adapters read Type, and www for its text or error.
using UnityEngine;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// A finished request with its result type; www is null on timeout.
    /// </summary>
    public class HttpResponse
    {
        public WWW www;
        public HttpResponseType Type;
    }
}
