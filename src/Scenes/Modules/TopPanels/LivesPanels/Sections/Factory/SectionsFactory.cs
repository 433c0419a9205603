/*
 * Creates a lives-panel section from a prefab resource named after the section id followed by
 * Section. It goes through the container, so the prefab's dependencies are injected.
 */
using System;
using Scenes.Shared;
using Utils.Factories;
using Zenject;

namespace Scenes.Modules.TopPanels.LivesPanels.Sections.Factory
{
	public class SectionsFactory : Factory<Section, SectionsFactoryParams>
	{
		public SectionsFactory(DiContainer container) : base(container)
		{
		}

		public override Section Create(SectionsFactoryParams factoryParams = null)
		{
			// Params are required even though the signature allows null.
			if ( factoryParams == null ) throw new Exception("null params in sections factory");

	        // For example, SectionId.Full resolves to the FullSection resource in this folder.
	        string path = $"Scenes/Modules/TopPanels/LivesPanels/Sections/{factoryParams.SectionId}Section";
			return _container.InstantiatePrefabResourceForComponent<Section>(path);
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
