/*
 * Binds the menu scene: the instantiator and the event subscription and publishing services, the
 * auto-bound installer's bindings, the MenuController under its interfaces, and the MenuView and
 * Camera found in the loaded scene.
 */
using Zenject;

namespace Menu {
    public class MenuInstaller : MonoInstaller {
        public override void InstallBindings() {
            Container.Rebind<IInstantiator>().ToSingleInstance(Container);
            Container.BindAllInterfacesToSingle<EventSubscriptions>();
            Container.BindAllInterfacesToSingle<EventPublisher>();

            Container.Install<AutoBindInstaller>();
            
            Container.BindAllInterfacesToSingle<MenuController>();
            Container.Bind<MenuView>().ToInstance(Finder.Find<MenuView>());
            Container.Bind<UnityEngine.Camera>().ToSingleInstance(Finder.Find<UnityEngine.Camera>());
        }
    }
}
