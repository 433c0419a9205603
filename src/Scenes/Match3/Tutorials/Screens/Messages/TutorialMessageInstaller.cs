/*
 * Binds a single TutorialMessage created from its prefab resource under the tagged parent object.
 * It also declares the three message signals used by the message, the screen and the camera.
 */
using Utils;
using Zenject;

namespace Scenes.Match3.Tutorials.Screens.Messages
{
    public class TutorialMessageInstaller : Installer<TutorialMessageInstaller>
    {
        public override void InstallBindings()
        {
            // The parent is looked up once, when these bindings are installed.
            Container
                .Bind<TutorialMessage>().ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Match3/Tutorials/TutorialMessage")
                .UnderTransform(TaggedObjects.GetObjectWithId("TutorialMessageParent").transform)
                .AsSingle();
            
            Container.DeclareSignal<Signals.TutorialMessageNextButtonHasBeenClicked>();
            Container.DeclareSignal<Signals.TutorialMessageHasBeenShown>();
            Container.DeclareSignal<Signals.TutorialMessageHasBeenHided>();
        }

    }
}
