// The game's own code, written from its callers: BaseSocialAdapter.Init and the OK and Facebook
// adapters' Init overrides read these fields.

namespace Social.Integration
{
    /// <summary>
    /// The game's registration on a social network: app id and key, the login permissions as a
    /// comma-separated list, and the public key (OK).
    /// </summary>
    public class SocialNetworkAppData
    {
        public string AppId;
        public string AppKey;
        public string LoginPermissions;
        public string PublicKey;
    }
}
