/*
 * On every resume after a pause, clears the saved market data and then asks the update controller
 * to fetch update data from the server, in that order.
 */
using Mitaro.TreasureHunters.Pause.Events;

namespace Mitaro.TreasureHunters.ApplicationUpdate.EventHandlers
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
