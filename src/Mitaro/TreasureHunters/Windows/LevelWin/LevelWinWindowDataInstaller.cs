/*
 * Binds LevelWinWindowDataController as a single instance, also under all its interfaces, so the
 * windows and pause handlers share one state.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LevelWin
{
    public class LevelWinWindowDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<LevelWinWindowDataController>().ToSingle<LevelWinWindowDataController>();
            Container.BindAllInterfacesToSingle<LevelWinWindowDataController>();
        }
    }
}
