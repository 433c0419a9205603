/*
 * On each SceneInitialized event, looks up the time-limited offer controller and tries to start
 * the offer with the after-paywall start type, which skips the started-paywall-level check.
 */
using Mitaro.TreasureHunters.Scenes.Events;

namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole.EventHandlers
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
			_regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).TryToStartOffer(AceInTheHoleStartType.AfterPaywallDefeat);
		}
	}
}
