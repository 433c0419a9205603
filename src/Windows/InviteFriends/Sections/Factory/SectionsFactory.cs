/*
 * Builds invite-friends sections by loading a prefab resource whose path comes from the social
 * network id. The DI container instantiates the prefab, so the section's [Inject] fields are
 * filled. The params type only carries that network id.
 */
using System;
using SocialNetworks;
using Utils.Factories;
using Zenject;

namespace Windows.InviteFriends.Sections.Factory
{
    public class SectionsFactory : Utils.Factories.Factory<Section, SectionsFactoryParams> 
    {
        public SectionsFactory(DiContainer container)
            :
            base(container)
        {

        }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            // Null params throw, because the prefab path cannot be built without a network id.
            if (factoryParams == null)
            {
                throw new Exception("null params in sections factory");
            }

            // The enum value is concatenated by name. For example, SocialNetworkId.Fb gives
            // Modules/Windows/Windows/InviteFriends/Sections/FbSection, so each network used needs
            // a prefab at that path.
            var path = string.Concat("Modules/Windows/Windows/InviteFriends/Sections/",
                factoryParams.SocialNetworkId, "Section");

            var value = _container.InstantiatePrefabResourceForComponent<Section>(path);

            return value;
        }
    }

    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly SocialNetworkId SocialNetworkId;

        public SectionsFactoryParams(SocialNetworkId socialNetworkId)
        {
            SocialNetworkId = socialNetworkId;
        }
    }
}
