/*
 * When the app resumes, calls UpdateSavedData on the regular offers controller;
 * AceInTheHoleOfferController's override of that name republishes its update event.
 */
namespace RegularOffers.EventHandlers
{
	public class OnApplicationUnpausedEventHandler : IEventHandler<Pause.Events.OnApplicationUnpausedEvent>
	{
		private readonly IRegularOffersController _regularOffersController;

		public OnApplicationUnpausedEventHandler(IRegularOffersController regularOffersController)
		{
			_regularOffersController = regularOffersController;
		}

		public void Handle(Pause.Events.OnApplicationUnpausedEvent eventMessage)
		{
			_regularOffersController.UpdateSavedData();
		}
	}
}
