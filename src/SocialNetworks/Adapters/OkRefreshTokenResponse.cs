/*
 * Response that carries the refreshed access token back to Login's restore path.
 */
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks.Adapters
{
    public class OkRefreshTokenResponse : Response
    {
        public string AccessToken;
    }
}
