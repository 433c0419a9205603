// The game's own code, written from its callers: the adapters pass a new one to GetUserProfile.
namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Options of a profile request (none yet).
    /// </summary>
    public class GetProfileOptions
    {
    }
}
