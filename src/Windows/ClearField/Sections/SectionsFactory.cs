/*
 * Builds a clear-field section by loading the prefab resource named after the section id plus
 * "Section". Zenject instantiates and injects it, and the factory returns its Section component.
 * Example: SectionId.Owl gives the path ending in ClearField/Sections/OwlSection. Null params
 * throw.
 */
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Windows.ClearField.Sections
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container) { }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            if (factoryParams == null) throw new System.Exception("null params in sections factory");
            var path = "Modules/Windows/Windows/ClearField/Sections/" + factoryParams.SectionId + "Section";
            return _container.InstantiatePrefabResourceForComponent<Section>(path);
        }
    }

    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly SectionId SectionId;

        public SectionsFactoryParams(SectionId sectionId)
        {
            this.SectionId = sectionId;
        }
    }
}
