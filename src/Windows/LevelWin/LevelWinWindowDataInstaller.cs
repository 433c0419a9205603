/*
 * Binds one shared LevelWinWindowDataController, and its interfaces to that same instance, for
 * every injecting window.
 */
using Zenject;

namespace Windows.LevelWin {
	public class LevelWinWindowDataInstaller: MonoInstaller {
		public override void InstallBindings() {
			base.Container.Bind<LevelWinWindowDataController>().ToSingle<LevelWinWindowDataController>();
			Container.BindAllInterfacesToSingle<LevelWinWindowDataController>();
		}
	}
}
