/*
 * Registers NoviceOfferController as a singleton under the BaseRegularOfferController contract.
 */
using Zenject;

namespace RegularOffers.Novice
{
	public class NoviceOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<NoviceOfferController>();
		}
	}
}
