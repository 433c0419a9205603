/*
 * Forwards the Count from each CoinsChangedEvent unchanged to CoinsController.UpdateCoins.
 */
namespace EventHandlers.GameEventHandlers
{
    public class UpdateCoins : IEventHandler<Coins.Events.CoinsChangedEvent>
    {
        private readonly CoinsController _coinsController;

        public UpdateCoins(CoinsController coinsController)
        {
            _coinsController = coinsController;
        }

        public void Handle(Coins.Events.CoinsChangedEvent eventMessage)
        {
            _coinsController.UpdateCoins(eventMessage.Count);
        }
    }
}
