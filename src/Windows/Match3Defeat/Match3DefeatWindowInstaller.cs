/*
 * Registers the defeat window's sub-container for WindowId.Match3Defeat and installs the defeat
 * sections factory into it, so the window's injected SectionsFactory resolves.
 */
namespace Windows.Match3Defeat
{
    using Sections;
    using Sections.Classic;
    using Sections.OverShuffle;
    using Zenject;
    
    public class Match3DefeatWindowInstaller : WindowInstaller<Match3DefeatWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Defeat;
        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            
            SectionsInstaller.Install(subContainer);
        }
    }
}
