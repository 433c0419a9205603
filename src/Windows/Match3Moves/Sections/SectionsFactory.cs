/*
 * Creates a moves section from a prefab resource whose folder and file name both use the section
 * id, instantiated through the container; for example, WithFree gives
 * .../Sections/WithFree/SectionWithFree.
 */
namespace Windows.Match3Moves.Sections
{
    using System;
    using Utils.Factories;
    using Zenject;
    
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container) {}
        
        
        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            // Null params throw because the path needs a section id.
            if (factoryParams == null)
            {
                throw new Exception("null params in sections factory");
            }

            var resourceName = "Modules/Windows/Windows/Match3Moves/Sections/" + factoryParams.SectionId + "/Section" + factoryParams.SectionId;
            return _container.InstantiatePrefabResourceForComponent<Section>(resourceName);
        }
    }
}
