/*
 * Carries the social network id that the groups factory uses to pick the group prefab.
 */
namespace Windows.Match3Moves.Sections.WithFree.Groups
{
    using SocialNetworks;
    using Utils.Factories;
    
    public class GroupsFactoryParams : IFactoryParams
    {
        public readonly SocialNetworkId SocialNetworkId;
        
        
        public GroupsFactoryParams(SocialNetworkId socialNetworkId)
        {
            SocialNetworkId = socialNetworkId;
        }
    }
}
