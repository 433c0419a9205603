/*
 * Binds the saved tree's lives node with its interfaces as one instance and declares the count and
 * timer signals LivesModel and LivesManager fire.
 */
using Models.Roots.Players.Resources.Lives.Signals;
using Zenject;

namespace Models.Roots.Players.Resources.Lives
{
    public class LivesInstaller : Installer<LivesInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<LivesModel>()
                .FromMethod(context => Model.Root.Player.Resources.Lives)
                .AsSingle();

            Container.DeclareSignal<LivesCountHasBeenChanged>();
            Container.DeclareSignal<LivesTimerHasBeenChanged>();
        }
    }
}
