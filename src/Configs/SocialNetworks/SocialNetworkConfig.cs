namespace Configs.SocialNetworks
{
    /// <summary>
    /// What a social network adapter is set up with (the OK adapter signs its requests with the public key).
    /// </summary>
    public class SocialNetworkConfig
    {
        public string AppId;
        public string AppKey;
        public string LoginPermissions;
        public string PublicKey;
    }
}
