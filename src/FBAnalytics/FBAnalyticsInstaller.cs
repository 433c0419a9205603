/*
 * Registers the analytics controller as a singleton under all its interfaces and its own class.
 */
using Zenject;

namespace FBAnalytics
{
	public class FBAnalyticsInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<FBAnalyticsController>();
			
			Container.Bind<FBAnalyticsController>().ToSingle();
		}
	}
}
