/*
 * Builds a defeat section by loading the prefab resource named after the section id and
 * instantiating it through the DI container so its injected fields are filled; for example,
 * OverShuffle gives .../Sections/OverShuffleSection.
 */
namespace Windows.Match3Defeat.Sections
{
    using System;
    using Utils.Factories;
    using Zenject;
    
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container) { }
        
        
        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            // Null params throw because the resource path needs a section id.
            if (factoryParams == null)
            {
                throw new Exception("null params in sections factory");
            }
            
            var resourceName = "Modules/Windows/Windows/Match3Defeat/Sections/" + factoryParams.SectionId + "Section";
            return _container.InstantiatePrefabResourceForComponent<Section>(resourceName);
        }
    }
}
