/*
 * Binds the node factory as a singleton and installs the section bindings that BonusNode needs for
 * its sections.
 */
using JetBrains.Annotations;
using Match3.Bonuses.Panels.Nodes.Sections;
using Zenject;

namespace Match3.Bonuses.Panels.Nodes
{
    [UsedImplicitly]
    public class BonusesNodesInstaller : Installer<BonusesNodesInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<BonusesNodesFactory>().AsSingle();
            SectionsInstaller.Install(Container);
        }
    }
}
