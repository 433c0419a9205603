/*
 * Forwards the application pause to the time-limited offer controller, which may schedule a
 * notification. It reaches that controller through RegularOffersController's type lookup and cast.
 */
using Mitaro.TreasureHunters.Pause.Events;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;

namespace Mitaro.TreasureHunters.RegularOffers.EventHandlers
{
	public class OnApplicationPausedEventHandler : IEventHandler<OnApplicationPausedEvent>
	{
		private readonly IRegularOffersController _regularOffersController;

		public OnApplicationPausedEventHandler(IRegularOffersController regularOffersController)
		{
			_regularOffersController = regularOffersController;
		}

		public void Handle(OnApplicationPausedEvent eventMessage)
		{
			_regularOffersController.
				GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).
				OnApplicationPaused();
		}
	}
}
