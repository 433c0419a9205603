/*
 * Builds a Lives section from a prefab resource named after the section id, instantiated through
 * the container so that injected fields are filled. Null params throw.
 */
using System;
using Utils.Factories;
using Zenject;

namespace Windows.Lives.Sections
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
            if (factoryParams == null)
            {
                throw new Exception("null params in sections factory");
            }

            // The SectionId value is appended by name after LivesSection in the Sections folder,
            // so each SectionId used needs a prefab with that name.
            var path = string.Format("{0}LivesSection{1}",
                "Modules/Windows/Windows/Lives/Sections/",
                factoryParams.SectionId);

            var value = _container.InstantiatePrefabResourceForComponent<Section>(path);

            return value;
        }
    }
}
