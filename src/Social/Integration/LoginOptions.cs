// The game's own code, written from its callers: SocialController.Login sets SocialNetwork and
// hands it to IIntegrationController.Login.

namespace Social.Integration
{
    /// <summary>
    /// Which social network to sign in with.
    /// </summary>
    public class LoginOptions
    {
        public SocialNetworkType SocialNetwork;
    }
}
