/*
 * Binds the Fairytale offer controller as a single BaseRegularOfferController instance.
 */
using Zenject;

namespace Mitaro.TreasureHunters.RegularOffers.Fairytale
{
	public class FairytaleOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<FairytaleOfferController>();
		}
	}
}
