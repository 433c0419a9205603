/*
 * After a season offer is bought, has the velvet season button on the map refresh its state so it
 * matches the purchase.
 */
using Events;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class SeasonOfferPurchasedEventHandler : IEventHandler<SeasonOfferPurchasedEvent>
    {
        private readonly VelvetSeasonButton _velvetSeasonButton;

        public SeasonOfferPurchasedEventHandler(VelvetSeasonButton velvetSeasonButton)
        {
            _velvetSeasonButton = velvetSeasonButton;
        }
        
        public void Handle(SeasonOfferPurchasedEvent eventMessage)
        {
            _velvetSeasonButton.UpdateState();
        }
    }
}
