/*
 * Binds exactly one menu-scene controller as a single instance with its interfaces, picking the
 * Gameroom variant on that platform and the classic one elsewhere. Then it installs the main
 * controls and declares the play signal.
 */
using JetBrains.Annotations;
using Menu.MainControls;
using Zenject;

namespace Menu
{
    [UsedImplicitly]
    public class MenuSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            if (Configs.Config.Platform == Configs.Platform.Gameroom)
                Container.BindInterfacesAndSelfTo<GameroomMenuScene>().AsSingle();
            else
                Container.BindInterfacesAndSelfTo<ClassicMenuScene>().AsSingle(); 
            MainControlsInstaller.Install(Container);
            Container.DeclareSignal<Signals.PlayButtonHasBeenClicked>();
        }
    }
}
