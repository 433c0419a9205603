/*
 * Registers the moves window under WindowId.Match3Moves and installs the moves sections factory
 * into its sub-container, so the window's injected SectionsFactory resolves.
 */
namespace Windows.Match3Moves
{
    using Sections;
    using Zenject;
    
    public class Match3MovesWindowInstaller : WindowInstaller<Match3MovesWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Moves;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            
            SectionsInstaller.Install(subContainer);
        }
    }
}
