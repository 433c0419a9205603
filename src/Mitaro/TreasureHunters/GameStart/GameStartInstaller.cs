/*
 * Binds GameStartController as a single instance under all its interfaces.
 */
using Zenject;

namespace GameStart
{
    public class GameStartInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<GameStartController>();
        }
    }
}
