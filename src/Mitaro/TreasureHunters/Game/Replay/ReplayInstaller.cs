/*
 * Binds one shared ReplayModel, plus one ReplaySaver singleton exposed through all of its
 * interfaces.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Game.Replay
{
    public class ReplayInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ReplayModel>().ToSingle();

            Container.BindAllInterfacesToSingle<ReplaySaver>();
        }
    }
}
