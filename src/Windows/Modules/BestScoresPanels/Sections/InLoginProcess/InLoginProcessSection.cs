/*
 * Section with no behavior of its own beyond reporting the InLoginProcess id.
 */
namespace Windows.Modules.BestScoresPanels.Sections.InLoginProcess
{
    public class InLoginProcessSection : Section
    {
        public override SectionId SectionId
        {
            get { return SectionId.InLoginProcess; }
        }
    }
}
