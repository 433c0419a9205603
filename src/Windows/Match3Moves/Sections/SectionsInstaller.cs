/*
 * Registers one shared sections factory in the container, then installs the reward icon panel
 * bindings and the group bindings that the moves-window sections depend on.
 */
using JetBrains.Annotations;
using Windows.Match3Moves.Sections.RewardsIconsPanels;
using Windows.Match3Moves.Sections.WithFree.Groups;
using Zenject;

namespace Windows.Match3Moves.Sections
{
    [UsedImplicitly]
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
            RewardsIconsPanelsInstaller.Install(Container);
            GroupsInstaller.Install(Container);
        }
    }
}
