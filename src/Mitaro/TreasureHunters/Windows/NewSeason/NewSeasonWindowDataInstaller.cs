/*
 * Binds the data controller as one shared instance and binds its interfaces, including
 * IInitializable, to that same instance.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Windows.NewSeason
{
	public class NewSeasonWindowDataInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<NewSeasonWindowDataController>().ToSingle<NewSeasonWindowDataController>();
			Container.BindAllInterfacesToSingle<NewSeasonWindowDataController>();
		}
	}
}
