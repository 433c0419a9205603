/*
 * Binds the arrow controller by its interfaces, along with the Arrow component found in the scene.
 */
using Zenject;

namespace Metaworld
{
	public class MetaworldArrowInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<MetaworldArrowController>();
			Container.Bind<Map.Arrow>().ToSingleInstance(Finder.Find<Map.Arrow>());
		}
	}
}
