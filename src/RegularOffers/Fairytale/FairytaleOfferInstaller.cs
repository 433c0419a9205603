/*
 * Registers FairytaleOfferController as a singleton under the BaseRegularOfferController contract.
 */
using Zenject;

namespace RegularOffers.Fairytale
{
	public class FairytaleOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<FairytaleOfferController>();
		}
	}
}
