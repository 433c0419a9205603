/*
 * Holds the social network type whose icon the confirm window shows and which it logs in to.
 */
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.Windows.ConfirmSocial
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
