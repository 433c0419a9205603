/*
 * Binds the serialized lives panel instance, which the mode-switch handler receives through its
 * constructor.
 */
using UnityEngine;
using Zenject;

namespace TopPanels.Lives {
	public class LivesPanelInstaller : MonoInstaller {
		[SerializeField]
		private LivesPanelController _controller;

		public override void InstallBindings() {
			Container.Bind<LivesPanelController>().ToSingleInstance(_controller);
		}
	}
}
