/*
 * Registers LevelWinWindowDataController with AsSingle under its own type and under its
 * interfaces, so the container also runs its Initialize.
 */
using Zenject;

namespace Windows_Legacy.LevelWin
{
    public class LevelWinWindowDataInstaller : Installer<LevelWinWindowDataInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<LevelWinWindowDataController>().ToSelf().AsSingle();
            Container.BindInterfacesTo<LevelWinWindowDataController>().AsSingle();
        }
    }
}
