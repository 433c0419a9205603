/*
 * Carries the section id that the moves sections factory uses for both the folder and the prefab
 * name.
 */
namespace Windows.Match3Moves.Sections
{
    using Utils.Factories;
    
    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly SectionId SectionId;
        
        
        public SectionsFactoryParams(SectionId sectionId)
        {
            SectionId = sectionId;
        }
    }
}
