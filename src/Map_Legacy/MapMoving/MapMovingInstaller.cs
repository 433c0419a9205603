/*
 * Binds IMapMover to the scene's MapMoverWithClouds from Finder.Find and declares the
 * season-change signal.
 */
using Map_Legacy.MapMoving.Signals;
using Zenject;

namespace Map_Legacy.MapMoving {
	public class MapMovingInstaller : Installer<MapMovingInstaller> {
		public override void InstallBindings() {
			Container.Bind<IMapMover>().ToSelf().FromInstance(Finder.Find<MapMoverWithClouds>()).AsSingle();

			Container.DeclareSignal<MapMoverChangedSeason>();
		}
	}
}
