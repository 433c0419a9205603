/*
 * Carries the section id that the factory turns into the prefab resource path.
 */
using Utils.Factories;

namespace Windows.Match3Paywall.Sections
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
