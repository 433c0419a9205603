/*
 * Binds one shared AppRateData holder, and one AppRateController under all of its interfaces.
 */
using Scenes;
using Zenject;

namespace AppRate
{
	public class AppRateInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<PlayerPrefsDataHolder<AppRateData>>().ToSingle();
			
			Container.BindAllInterfacesToSingle<AppRateController>();
		}
	}
}
