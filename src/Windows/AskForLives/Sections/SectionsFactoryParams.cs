/*
 * Carries the social network whose name SectionsFactory appends to build the section prefab's
 * resource path.
 */
using SocialNetworks;
using Utils.Factories;

namespace Windows.AskForLives.Sections
{
    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly SocialNetworkId SocialNetworkId;

        public SectionsFactoryParams(SocialNetworkId socialNetworkId)
        {
            SocialNetworkId = socialNetworkId;
        }
    }
}
