/*
 * Gives AppsFlyerController an execution priority of -100. It binds the controller both through
 * its interfaces and as its concrete type, so callers can inject the class to use SendEvent.
 */
using Zenject;

namespace Appsflyer
{
    public class AppsFlyerInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            ExecutionOrderInstaller.BindPriority<AppsFlyerController>(Container, -100);
            Container.BindAllInterfacesToSingle<AppsFlyerController>();
            Container.Bind<AppsFlyerController>().ToSingle();
        }
    }
}
