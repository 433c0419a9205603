/*
 * Binds the metaworld levels controller by its interfaces, along with the LevelsView found in the
 * scene.
 */
using Map.Levels;
using Zenject;

namespace Metaworld.Levels
{
	public class MetaworldLevelsInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<MetaworldLevelsController>();
			Container.Bind<LevelsView>().ToSingleInstance(Finder.Find<LevelsView>());
		}
	}
}
