/*
 * Registers the clouds screen in the container as one shared instance bound to itself and its
 * interfaces. Also binds one states factory and declares the screen's two signals.
 */
using Map.Clouds.Screen.States;
using Zenject;
using Map.Clouds.Screen.Signals;

namespace Map.Clouds.Screen
{
    public class CloudsScreenInstaller : Installer<CloudsScreenInstaller>
    {
        #region Methods

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<CloudsScreen>().AsSingle();
            
            Container.Bind<CloudsScreenStatesFactory>().ToSelf().AsSingle();

            // Zenject signals must be declared before anything can inject or fire them.
            Container.DeclareSignal<CloudsScreenHasBeenDeactivated>();
            Container.DeclareSignal<StateExitButtonHasBeenClicked>();
        }

        #endregion
    }
}
