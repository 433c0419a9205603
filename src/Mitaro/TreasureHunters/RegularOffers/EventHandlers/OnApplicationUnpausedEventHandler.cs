/*
 * On resume, asks RegularOffersController to run every offer's UpdateSavedData hook, which
 * republishes the time-limited offer's update event, and then to invoke OnSavedDataUpdated.
 */
using Mitaro.TreasureHunters.Pause.Events;

namespace Mitaro.TreasureHunters.RegularOffers.EventHandlers
{
	public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>
	{
		private readonly IRegularOffersController _regularOffersController;

		public OnApplicationUnpausedEventHandler(IRegularOffersController regularOffersController)
		{
			_regularOffersController = regularOffersController;
		}

		public void Handle(OnApplicationUnpausedEvent eventMessage)
		{
			_regularOffersController.UpdateSavedData();
		}
	}
}
