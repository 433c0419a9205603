/*
 * Carries the social network whose name the moves SectionsFactory appends to build the section
 * prefab path.
 */
using SocialNetworks;
using Utils.Factories;

namespace Windows.AskForMoves.Sections.Factory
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
