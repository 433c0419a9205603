/*
 * Holds the SectionId that SectionsFactory appends to the prefab path to choose which Lives
 * section to build.
 */
using Utils.Factories;

namespace Windows.Lives.Sections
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
