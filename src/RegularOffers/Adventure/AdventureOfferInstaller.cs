/*
 * Registers AdventureOfferController as a singleton under the BaseRegularOfferController contract.
 */
using Zenject;

namespace RegularOffers.Adventure
{
	public class AdventureOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<AdventureOfferController>();
		}
	}
}
