/*
 * Registers the installer for the Match3Win window and, after the base bindings, installs the
 * best-scores panel bindings into the window's sub-container.
 */
using Windows.Modules.BestScoresPanels;
using Zenject;

namespace Windows.Match3Win
{
    public class Match3WinWindowInstaller : WindowInstaller<Match3WinWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Win;
        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            BestScoresPanelInstaller.Install(subContainer);
        }
    }
}
