/*
 * Binds the Novice offer controller as a single BaseRegularOfferController instance.
 */
using Zenject;

namespace Mitaro.TreasureHunters.RegularOffers.Novice
{
	public class NoviceOfferInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<BaseRegularOfferController>().ToSingle<NoviceOfferController>();
		}
	}
}
