/*
 * Binds a shared holder for rate data and the rate controller under all its interfaces.
 */
using Zenject;

namespace Mitaro.TreasureHunters.AppRate {
	public class AppRateInstaller : MonoInstaller {
		public override void InstallBindings() {
			Container.Bind<PlayerPrefsDataHolder<AppRateData>>().ToSingle();
			Container.BindAllInterfacesToSingle<AppRateController>();
		}
	}
}
