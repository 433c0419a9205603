/*
 * Handles OnApplicationUnpausedEvent by calling UpdatePrefsData on the injected temporal offers
 * controller, so offer data is refreshed each time the application is unpaused.
 */
using Pause.Events;

namespace TemporalOffers.EventHandlers
{
    public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>
    {
        private readonly ITemporalOffersController _temporalOffersController;

        public OnApplicationUnpausedEventHandler(ITemporalOffersController temporalOffersController)
        {
            _temporalOffersController = temporalOffersController;
        }

        public void Handle(OnApplicationUnpausedEvent eventMessage)
        {
            _temporalOffersController.UpdatePrefsData();
        }
    }
}
