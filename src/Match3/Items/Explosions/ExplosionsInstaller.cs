/*
 * Binds the explosions factory and pool as single shared instances, each also reachable through
 * its interfaces.
 */
using Zenject;

namespace Match3.Items.Explosions
{
    public class ExplosionsInstaller : Installer<ExplosionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ExplosionsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<ExplosionsPool>().AsSingle();
        }
    }
}
