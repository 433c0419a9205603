// The game's own code, written from its callers: SocialController and the VK/OK/Facebook
// adapters fill it in GetUserProfile and read Code, Text and Profile.

namespace Social
{
    /// <summary>
    /// Answer to a profile request: the common code and text, and the player's profile on success.
    /// </summary>
    public class ProfileResponse : BaseResponse
    {
        public SocialProfile Profile;
    }
}
