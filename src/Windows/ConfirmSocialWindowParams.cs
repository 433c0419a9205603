/*
 * Carries the social network that ConfirmSocialWindow shows an icon for and then logs into.
 */
using Social;
namespace Windows
{
    public class ConfirmSocialWindowParams : BaseWindowParams
    {
        public SocialNetworkType SocialType;

        public ConfirmSocialWindowParams(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }
    }
}
