/*
 * Registers ApplicationInfo with initialization priority -999 and gives it the inspector-assigned
 * AppConfig, a binding restricted to ApplicationInfo. It also binds a single ApplicationData
 * holder that is shared by everything that injects it.
 */
using UnityEngine;
using Zenject;

namespace App
{
    public class ApplicationInstaller : MonoInstaller
	{
		[SerializeField] private AppConfig _appConfig;
		
		public override void InstallBindings()
		{
			ExecutionOrderInstaller.BindPriority<ApplicationInfo>(Container, -999);
			Container.Bind<AppConfig>()
				.ToSingleInstance(_appConfig)
				.WhenInjectedInto<ApplicationInfo>();
			Container.BindAllInterfacesToSingle<ApplicationInfo>();
			Container.Bind<PlayerPrefsDataHolder<ApplicationData>>().ToSingle();
        } 
    }
}
