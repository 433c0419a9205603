/*
 * Binds the offers controller under all its interfaces, including IInitializable so Zenject calls
 * Initialize, and binds one shared DataHolder.
 */
using Zenject;

namespace Mitaro.TreasureHunters.RegularOffers
{
	public class RegularOffersInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<RegularOffersController>();
			Container.Bind<DataHolder>().ToSingle();
		}
	}
}
