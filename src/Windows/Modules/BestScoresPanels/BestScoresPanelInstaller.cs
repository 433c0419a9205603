/*
 * Installs the section bindings, including the sections factory, into the panel's container.
 */
using Zenject;

namespace Windows.Modules.BestScoresPanels
{
    public class BestScoresPanelInstaller : Installer<BestScoresPanelInstaller>
    {
        public override void InstallBindings()
        {
            Sections.SectionsInstaller.Install(Container);
        }
    }
}
