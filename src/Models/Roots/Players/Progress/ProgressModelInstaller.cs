using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Portals;
using Models.Roots.Players.Progress.Signals;
using Zenject;

namespace Models.Roots.Players.Progress
{
    public class ProgressModelInstaller : Installer<ProgressModelInstaller>
    {
        public override void InstallBindings()
        {
            // Each method runs once, on first resolve, and its result is cached. A later
            // replacement of the objects in the player model is not seen by these bindings.
            Container.Bind<ProgressModel>().ToSelf().FromMethod(context => Model.Root.Player.Progress).AsSingle();
            Container.Bind<MainProgressModel>().ToSelf().FromMethod(context => Model.Root.Player.Progress.MainProgress).AsSingle();
            Container.Bind<PortalProgressModel>().ToSelf().FromMethod(context => Model.Root.Player.Progress.Portal).AsSingle();

            Container.DeclareSignal<UserWonLevel>();
            Container.DeclareSignal<PaywallHasBeenUnlocked>();
        }
    }
}
