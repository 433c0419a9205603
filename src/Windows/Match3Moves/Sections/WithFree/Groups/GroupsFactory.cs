/*
 * Chooses a group prefab by social network id and instantiates it through the container. Ok maps
 * to the AdGroup prefab, while None, Fb and Vk share the RequestGroup prefab.
 */
namespace Windows.Match3Moves.Sections.WithFree.Groups
{
    using System;
    using SocialNetworks;
    using Utils.Extensions;
    using Utils.Factories;
    using Zenject;
    
    public class GroupsFactory : Factory<Group, GroupsFactoryParams>
    {
        public GroupsFactory(DiContainer container) : base(container) {}
        
        
        public override Group Create(GroupsFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                // Null params throw because the prefab choice needs a network id.
                throw new Exception("null params in groups factory");
            }

            string resourceName;
            switch (factoryParams.SocialNetworkId)
            {
                case SocialNetworkId.Ok:
                    resourceName = "Modules/Windows/Windows/Match3Moves/Sections/WithFree/Groups/AdGroup";
                    break;

                case SocialNetworkId.None:
                case SocialNetworkId.Fb:
                case SocialNetworkId.Vk:
                    resourceName = "Modules/Windows/Windows/Match3Moves/Sections/WithFree/Groups/RequestGroup";
                    break;

                // Any other network id throws with the id in the message rather than returning
                // null.
                default:
                    throw new Exception("cant find implementation for {0}".FormatString(factoryParams.SocialNetworkId));
            }
            
            return _container.InstantiatePrefabResourceForComponent<Group>(resourceName);
        }
    }
}
