/*
 * Registers the application bindings. ApplicationInfo gets execution priority -999, the config
 * asset is injected only into ApplicationInfo, and a single holder is shared for the stored
 * application data.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.App {
	public class ApplicationInstaller : MonoInstaller {
		[SerializeField]
		private AppConfig _appConfig;
		
		public override void InstallBindings() {
			ExecutionOrderInstaller.BindPriority<ApplicationInfo>(Container, -999);
			
			Container.Bind<AppConfig>().ToSingleInstance(_appConfig).WhenInjectedInto<ApplicationInfo>();
			Container.BindAllInterfacesToSingle<ApplicationInfo>();
			Container.Bind<PlayerPrefsDataHolder<ApplicationData>>().ToSingle();
		}
	}
}
