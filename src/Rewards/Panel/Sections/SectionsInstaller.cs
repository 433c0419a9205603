using Zenject;

// Binds the rewards panel's section factory (no file of the project held it; RewardsPanelInstaller installs it),
// as the windows' SectionsInstallers do.
namespace Rewards.Panel.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
