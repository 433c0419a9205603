/*
 * Binds one SpheresManager per container, so all spheres share it.
 */
using Zenject;

namespace Match3.Items.Main.Spheres
{
    public class SpheresInstaller : Installer<SpheresInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<SpheresManager>().ToSelf().AsSingle();
        }
    }
}
