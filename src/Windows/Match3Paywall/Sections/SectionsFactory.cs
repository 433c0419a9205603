/*
 * Creates a paywall section by instantiating, through the DI container, the resource prefab named
 * after the section id, so the prefab's injected fields get filled. Example: SectionId.Classic
 * loads Modules/Windows/Windows/Match3Paywall/Sections/Classic.
 */
using System;
using Utils.Factories;
using Zenject;

namespace Windows.Match3Paywall.Sections
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container)
        {
        }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            // Null params throw, because without a section id there is no prefab path.
            if (factoryParams == null)
            {
                throw new Exception("null params in sections factory");
            }

            var path = $"Modules/Windows/Windows/Match3Paywall/Sections/{factoryParams.SectionId}";
            return _container.InstantiatePrefabResourceForComponent<Section>(path);
        }
    }
}
