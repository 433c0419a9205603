/*
 * Binds the reward icons factory as a single shared instance, also under its interfaces, in the
 * installing container.
 */
namespace Windows.Match3Moves.Sections.RewardsIconsPanels
{
    using Zenject;
    
    public class RewardsIconsPanelsInstaller : Installer<RewardsIconsPanelsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<RewardsIconsFactory>().AsSingle();
        }
    }
}
