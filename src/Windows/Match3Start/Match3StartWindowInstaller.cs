/*
 * Registers the installer for the Match3Start window and, after the base bindings, installs the
 * best-scores panel bindings into the window's sub-container.
 */
using Windows.Modules.BestScoresPanels;
using Zenject;

namespace Windows.Match3Start
{
    public class Match3StartWindowInstaller : WindowInstaller<Match3StartWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Start;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            BestScoresPanelInstaller.Install(subContainer);
        }
    }
}
