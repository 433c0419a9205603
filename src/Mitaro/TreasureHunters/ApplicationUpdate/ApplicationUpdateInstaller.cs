/*
 * Binds the update controller under all its interfaces with execution priority -100, and binds the
 * update view as a single instance created from the serialized prefab.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.ApplicationUpdate {
	public class ApplicationUpdateInstaller : MonoInstaller {
		[SerializeField]
		private ApplicationUpdateView _view;
		
		public override void InstallBindings() {
			ExecutionOrderInstaller.BindPriority<ApplicationUpdateController>(Container, -100);

			Container.BindAllInterfacesToSingle<ApplicationUpdateController>();
			Container.Bind<ApplicationUpdateView>().ToSinglePrefab(_view.gameObject);
		}
	}
}
