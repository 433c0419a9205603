/*
 * When the scene is initialized, fetches the Ace in the Hole offer controller from the
 * regular-offers controller. It then tries to start that offer with the AfterPaywallDefeat start
 * type; that controller decides whether the offer actually starts.
 */
using Events;
using Map;
using SceneInitializedEvent = Scenes.Events.SceneInitialized;
using RegularOffers;
using RegularOffers.AceInTheHole;

namespace EventHandlers.MapEventHandlers
{
    public class SceneInitializedEventHandler : IEventHandler<SceneInitializedEvent>
    {
        private IRegularOffersController _regularOffersController;

        public SceneInitializedEventHandler(IRegularOffersController regularOffersController)
        {
            _regularOffersController = regularOffersController;
        }

        public void Handle(SceneInitializedEvent eventMessage)
        {
            _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).TryToStartOffer(AceInTheHoleStartType.AfterPaywallDefeat);
        }
    }
}
