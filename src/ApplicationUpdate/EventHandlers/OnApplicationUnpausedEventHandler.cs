/*
 * Each time the application returns from pause, this discards the controller's saved market data
 * and then asks it to fetch update data from the server again, in that order.
 */
using Pause.Events;

namespace ApplicationUpdate.EventHandlers
{
    public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>
    {
        private readonly IApplicationUpdateController _applicationUpdateController;

        public OnApplicationUnpausedEventHandler(IApplicationUpdateController applicationUpdateController)
        {
            _applicationUpdateController = applicationUpdateController;
        }

        public void Handle(OnApplicationUnpausedEvent eventMessage)
        {
            _applicationUpdateController.ResetSavedMarketData();
            _applicationUpdateController.TryToGetDataFromServer();
        }
    }
}
