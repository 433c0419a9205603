/*
 * Binds the start controller with execution priority -99, and binds the start view found in the
 * scene as a single instance.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.AppStart {
	public class AppStartInstaller : MonoInstaller {
		public override void InstallBindings() {
			ExecutionOrderInstaller.BindPriority<AppStartController>(Container, -99);
			
			Container.BindAllInterfacesToSingle<AppStartController>();
			Container.Bind<AppStartView>().ToSingleInstance(Finder.Find<AppStartView>());
		}
	}
}
