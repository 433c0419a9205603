/*
 * Binds one shared TutorialsManager under its interfaces and its own type, then installs the
 * tutorial screen bindings into this container.
 */
using Scenes.Match3.Tutorials.Screens;
using Zenject;

namespace Match3.Tutorials
{
    public class TutorialsInstaller : Installer<TutorialsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<TutorialsManager>().AsSingle();
            TutorialScreenInstaller.Install(Container);
        }
    }
}
