/*
 * Registers the player's resource models with the Zenject container. The ResourcesModel binding
 * resolves to the instance already held under Model.Root.Player.Resources. Each resource type's
 * own installer then adds its bindings to the same container.
 */
namespace Models.Roots.Players.Resources
{
    using Models.Roots.Players.Resources.AceInTheHoleMaps;
    using Models.Roots.Players.Resources.Bonuses;
    using Models.Roots.Players.Resources.Coins;
    using Models.Roots.Players.Resources.Crystals;
    using Models.Roots.Players.Resources.Lives;
    using Models.Roots.Players.Resources.MetaworldV2Boosters;
    using Models.Roots.Players.Resources.PortalSkipTickets;
    using Models.Roots.Players.Resources.ScratchLotteryTickets;
    using Zenject;

    public class ResourcesInstaller : Installer<ResourcesInstaller>
    {
        #region Mixins

        public override void InstallBindings()
        {
            // FromMethod with AsSingle hands out the loaded object rather than building a new one.
            // The lambda reads Model.Root when the binding is first resolved, so the player root
            // must be loaded by then.
            Container.Bind<ResourcesModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Resources)
                .AsSingle();

            // Each sub-installer receives this same container, so all resource bindings land in
            // one scope.
            AceInTheHoleMapsInstaller.Install(Container);
            BonusesInstaller.Install(Container);
            CoinsInstaller.Install(Container);
            CrystalsInstaller.Install(Container);
            LivesInstaller.Install(Container);
            MetaworldV2BoostersInstaller.Install(Container);
            PortalSkipTicketsInstaller.Install(Container);
            ScratchLotteryTicketsInstaller.Install(Container);
        }

        #endregion
    }
}
