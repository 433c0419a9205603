/*
 * Zenject bindings for tutorials: TutorialsManager is bound once under its interfaces, and the
 * view, screen and message are bound to scene instances found through Finder.
 */
using Game_Legacy.Tutorials;
using Zenject;

namespace Game_Legacy.Tutorials
{
    public class TutorialsInstaller : Installer<TutorialsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<TutorialsManager>().AsSingle();
            Container.Bind<TutorialsView>().ToSelf().FromInstance(Finder.Find<TutorialsView>()).AsSingle();
            Container.Bind<TutorialScreen>().ToSelf().FromInstance(Finder.Find<TutorialScreen>()).AsSingle();
            Container.Bind<TutorialMessage>().ToSelf().FromInstance(Finder.Find<TutorialMessage>()).AsSingle();
        }
    }
}
