/*
 * Binds the ScreenShaker instance found through Finder. Blastwave is bound under its interfaces
 * for Initialize and Dispose, and also as its own type.
 */
using Zenject;

namespace Game_Legacy.Shake
{
    public class ShakeInstaller : Installer<ShakeInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ScreenShaker>().ToSelf().FromInstance(Finder.Find<ScreenShaker>()).AsSingle();
            Container.BindInterfacesTo<Blastwave>().AsSingle();
            Container.Bind<Blastwave>().ToSelf().AsSingle();
        }
    }
}
