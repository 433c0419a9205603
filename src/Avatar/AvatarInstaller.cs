/*
 * Binds AvatarController through its interfaces and as its concrete type for direct injection.
 */
using Zenject;

namespace Avatar
{
    public class AvatarInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<AvatarController>();
            Container.Bind<AvatarController>().ToSingle();
        }
    }
}
