/*
 * Registers AceInTheHoleOfferController as one of the singletons bound under
 * BaseRegularOfferController.
 */
using Zenject;

namespace RegularOffers.AceInTheHole
{
	public class AceInTheHoleOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<AceInTheHoleOfferController>();
		}
	}
}
