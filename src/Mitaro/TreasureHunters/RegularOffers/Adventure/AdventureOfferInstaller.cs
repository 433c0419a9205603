/*
 * Binds the Adventure offer controller as a single BaseRegularOfferController instance.
 */
using Zenject;

namespace Mitaro.TreasureHunters.RegularOffers.Adventure
{
	public class AdventureOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<AdventureOfferController>();
		}
	}
}
