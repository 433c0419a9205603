/*
 * Binds a single Aimer under its interfaces, so Initialize and Dispose run, then installs aim
 * cells.
 */
using Match3.Bonuses.Aiming.Cells;
using Zenject;

namespace Match3.Bonuses.Aiming
{
    public class AimerInstaller : Installer<AimerInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<Aimer>().AsSingle();
            AimCellsInstaller.Install(Container);
        }
    }
}
