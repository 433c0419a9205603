/*
 * Binds one shared TutorialScreenFactory under its interfaces and its own type, then installs the
 * tutorial message bindings and signals.
 */
using Scenes.Match3.Tutorials.Screens.Messages;
using Zenject;

namespace Scenes.Match3.Tutorials.Screens
{
    public class TutorialScreenInstaller : Installer<TutorialScreenInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesAndSelfTo<TutorialScreenFactory>()
                .AsSingle();
            
            TutorialMessageInstaller.Install(Container);
        }
    }
}
