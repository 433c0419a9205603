/*
 * When the app pauses, forwards the event to the AceInTheHole controller so that it can schedule
 * its notification while the offer's season is unchanged.
 */
namespace RegularOffers.EventHandlers
{
	public class OnApplicationPausedEventHandler : IEventHandler<Pause.Events.OnApplicationPausedEvent>
	{
		private readonly IRegularOffersController _regularOffersController;

		public OnApplicationPausedEventHandler(IRegularOffersController regularOffersController)
		{
			_regularOffersController = regularOffersController;
		}

		public void Handle(Pause.Events.OnApplicationPausedEvent eventMessage)
		{
			_regularOffersController.GetOfferController<RegularOffers.AceInTheHole.AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).OnApplicationPaused();
		}
	}
}
