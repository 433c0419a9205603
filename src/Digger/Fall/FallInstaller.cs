/*
 * Binds FallController as one shared instance under its own type and all of its interfaces, so
 * Zenject runs its Initialize and Dispose.
 */
using Zenject;

namespace Digger.Fall
{
    public class FallInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<FallController>().ToSingle();
            Container.BindAllInterfacesToSingle<FallController>();
        }
    }
}
