/*
 * Creates a section by loading a prefab resource whose path is built from the section id.
 * Instantiating through the container fills the prefab's injected fields. Null parameters throw.
 */
using System;
using JetBrains.Annotations;
using Utils;
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Match3.Bonuses.Panels.Nodes.Sections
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
            // SectionId.Active gives "Scenes/Match3/Bonuses/Panels/Nodes/Sections/ActiveSection",
            // so each enum value needs a prefab named this way.
            string prefabPath = $"Scenes/Match3/Bonuses/Panels/Nodes/Sections/{factoryParams.SectionId}Section";
            return _container.InstantiatePrefabResourceForComponent<Section>(prefabPath);
        } 
    }

    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly SectionId SectionId;

        public SectionsFactoryParams(SectionId sectionId)
        {
            SectionId = sectionId;
        }
    }
}
