/*
 * Registers the time-limited offer controller as a single instance under
 * BaseRegularOfferController, so Zenject includes it in the list injected into
 * RegularOffersController.
 */
using Zenject;

namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole
{
	public class AceInTheHoleOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<AceInTheHoleOfferController>();
		}
	}
}
