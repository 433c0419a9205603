/*
 * On every SceneInitialized event, asks the timed offer to start from a paywall defeat; the
 * controller's own conditions decide whether it actually starts.
 */
using Scenes.Events;

namespace RegularOffers.AceInTheHole.EventHandlers
{
	public class TryToStartOffer : IEventHandler<SceneInitialized>
	{
		private IRegularOffersController _regularOffersController;

		public TryToStartOffer(IRegularOffersController regularOffersController)
		{
			_regularOffersController = regularOffersController;
		}

		public void Handle(SceneInitialized eventMessage)
		{
			_regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole)
				.TryToStartOffer(AceInTheHoleStartType.AfterPaywallDefeat);
		}
	}
}
