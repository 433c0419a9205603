/*
 * Base Zenject installer that binds its mechanic type as one shared Mechanic instance.
 */
using Zenject;

namespace Match3.Mechanics {
	public abstract class MechanicInstaller<TInstaller, TMechanic> : Installer<TInstaller>
		where TInstaller : Installer<TInstaller>
		where TMechanic : Mechanic {
		public override void InstallBindings() {
			// AsSingle makes every request for Mechanic from this binding get the same TMechanic
			// object.
			Container.Bind<Mechanic>().To<TMechanic>().AsSingle();
		}
	}
}
