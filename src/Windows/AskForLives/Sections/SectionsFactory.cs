/*
 * Loads the ask-for-lives section prefab named after the social network; for example, Vk gives a
 * resource path ending in VkSection. Null params throw, and each network value needs a matching
 * prefab.
 */
using System;
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Windows.AskForLives.Sections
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
            
            var url =  "Modules/Windows/Windows/AskForLives/Sections/" + factoryParams.SocialNetworkId + "Section";
            return _container.InstantiatePrefabResourceForComponent<Section>(url);
        }
    }
}
