/*
 * Builds a section by instantiating, through the container so its injected fields are filled, a
 * prefab resource whose name comes from the requested SectionId.
 */
using Utils.Factories;
using Zenject;

namespace Windows.Modules.BestScoresPanels.Sections.Factory
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container)
        {
        }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                throw new System.Exception("null params in factory params");
            }

            // For SectionId.Logined the path ends in "Sections/LoginedSection". The prefab must
            // carry a Section component, and null params throw above.
            string path = string.Format("Modules/Windows/Modules/BestScoresPanels/Sections/" + "{0}Section", factoryParams.SectionId);
            return _container.InstantiatePrefabResourceForComponent<Section>(path);
        }
    }
}
