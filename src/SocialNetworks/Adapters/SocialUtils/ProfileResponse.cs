// The game's own code, written from its callers: the adapters fill Profile in GetUserProfile.
namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Answer to a profile request: the common code and text, and the player's profile on success.
    /// </summary>
    public class ProfileResponse : Response
    {
        public SocialProfile Profile;
    }
}
