/*
 * Binds the tutorial controller as a singleton, also by its interfaces, and the view from
 * Finder.Find.
 */
using Zenject;

namespace Map_Legacy.Metaworld {
	public class MetaworldTutorialInstaller : Installer<MetaworldTutorialInstaller> {
		public override void InstallBindings() {
			Container.Bind<MetaworldTutorialController>().ToSelf().AsSingle();
			Container.BindInterfacesTo<MetaworldTutorialController>().AsSingle();

			Container.Bind<MetaworldTutorialView>().ToSelf().FromInstance(Finder.Find<MetaworldTutorialView>()).AsSingle();
		}
	}
}
