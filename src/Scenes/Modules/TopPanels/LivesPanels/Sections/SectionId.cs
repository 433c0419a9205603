/*
 * Three lives panel sections, with Classic as 0 and the default.
 */
namespace Scenes.Modules.TopPanels.LivesPanels.Sections
{
    public enum SectionId
    {
        Classic,
        Full,
        Unlimited
    }
}
