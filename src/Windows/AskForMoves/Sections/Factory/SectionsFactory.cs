/*
 * Loads the ask-for-moves section prefab named after the social network; for example, Fb gives a
 * resource path ending in FbSection. Null params throw, and each network value needs a matching
 * prefab.
 */
using System;
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Windows.AskForMoves.Sections.Factory
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container)
        {
        }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
                throw new Exception("null params in sections factory");
            
            var url = "Modules/Windows/Windows/AskForMoves/Sections/" + factoryParams.SocialNetworkId + "Section";
            return _container.InstantiatePrefabResourceForComponent<Section>(url);
        }
    }
}
