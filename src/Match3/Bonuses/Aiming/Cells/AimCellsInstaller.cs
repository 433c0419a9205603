/*
 * Registers the aim cell factory, and the pool that draws from it, as single shared instances in
 * the Zenject container.
 */
using Zenject;

namespace Match3.Bonuses.Aiming.Cells
{
    public class AimCellsInstaller : Installer<AimCellsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<AimCellsFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<AimCellsPool>().AsSingle();
        }
    }
}
