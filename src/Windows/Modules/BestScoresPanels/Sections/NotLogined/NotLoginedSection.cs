/*
 * Section with no behavior of its own beyond reporting the NotLogined id.
 */
namespace Windows.Modules.BestScoresPanels.Sections.NotLogined
{
    public class NotLoginedSection : Section
    {
        public override SectionId SectionId
        {
            get { return SectionId.NotLogined; }
        }
    }
}
