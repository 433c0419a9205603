/*
 * Binds the saved tree's coins node, with its interfaces, as one instance, and declares the signal
 * its setter fires.
 */
using Zenject;

namespace Models.Roots.Players.Resources.Coins
{
    public class CoinsInstaller : Installer<CoinsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<CoinsModel>()
                .FromMethod(context => Model.Root.Player.Resources.Coins)
                .AsSingle();

            Container.DeclareSignal<CoinsCountHasBeenChanged>();
        }
    }
}
