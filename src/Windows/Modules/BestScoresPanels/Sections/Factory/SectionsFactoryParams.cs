/*
 * Carries the SectionId that SectionsFactory turns into a prefab resource name.
 */
using Utils.Factories;

namespace Windows.Modules.BestScoresPanels.Sections.Factory
{
    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly SectionId SectionId;

        public SectionsFactoryParams(SectionId sectionId)
        {
            SectionId = sectionId;
        }
    }
}
