// The game's own code, written from its callers: the VK/OK/Facebook adapters fill Url (and Form for a
// POST) and hand it to SocialNetworkAdapter.StartWebRequest.
using UnityEngine;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// One outgoing request: a GET of Url, or a form POST when Form is set.
    /// </summary>
    public class HttpRequest
    {
        public string Url;
        public WWWForm Form;
    }
}
