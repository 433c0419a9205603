/*
 * Forwards each CoinsChangedEvent's Count to CoinsController.UpdateCoins, so the controller takes
 * the event's value as given; nothing is added or checked here.
 */
using Events;
using Coins.Events;

namespace EventHandlers.MapEventHandlers
{
    public class CoinsChangedEventEvent : IEventHandler<CoinsChangedEvent>
    {
        private readonly CoinsController _coinsController;

        public CoinsChangedEventEvent(CoinsController coinsController)
        {
            _coinsController = coinsController;
        }

        public void Handle(CoinsChangedEvent eventMessage)
        {
            _coinsController.UpdateCoins(eventMessage.Count);
        }
    }
}
