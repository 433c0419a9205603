/*
 * Binds one shared ReplayModel, and a single ReplaySaver under all its interfaces.
 */
using Zenject;

namespace Game.Replay {
    public class ReplayInstaller : MonoInstaller {
        public override void InstallBindings() {
            Container.Bind<ReplayModel>().ToSingle();
            Container.BindAllInterfacesToSingle<ReplaySaver>();
        }
    }
}
