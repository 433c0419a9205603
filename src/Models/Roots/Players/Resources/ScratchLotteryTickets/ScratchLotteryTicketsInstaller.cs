/*
 * Binds the scratch lottery ticket model, as its own type and as every interface it implements, to
 * the instance at Model.Root.Player.Resources.ScratchLotteryTickets. It also declares the
 * count-changed signal that the model fires.
 */
namespace Models.Roots.Players.Resources.ScratchLotteryTickets
{
    using Models.Roots.Players.Resources.ScratchLotteryTickets.Signals;
    using Zenject;

    public class ScratchLotteryTicketsInstaller : Installer<ScratchLotteryTicketsInstaller>
    {
        #region Mixins

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ScratchLotteryTicketsModel>()
                .FromMethod(context => Model.Root.Player.Resources.ScratchLotteryTickets)
                .AsSingle();

            Container.DeclareSignal<ScratchLotteryTicketsCountHasBeenChanged>();
        }

        #endregion
    }
}
