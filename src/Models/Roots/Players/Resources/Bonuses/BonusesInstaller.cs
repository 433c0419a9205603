using Models.Roots.Players.Resources.Bonuses.Signals;
using Zenject;

namespace Models.Roots.Players.Resources.Bonuses
{
    public class BonusesInstaller : Installer<BonusesInstaller>
    {
        public override void InstallBindings()
        {
            // The player's bonuses object is bound under its own type and its interfaces, read
            // once and shared.
            Container.BindInterfacesAndSelfTo<BonusesModel>()
                .FromMethod(context => Model.Root.Player.Resources.Bonuses)
                .AsSingle();

            Container.DeclareSignal<BonusCountHasBeenChanged>();
        }
    }
}
