/*
 * Binds the serialized coins panel as the single instance for its type.
 */
using UnityEngine;
using Zenject;

namespace TopPanels.Coins {
	public class CoinsPanelInstaller : MonoInstaller {
		[SerializeField]
		private CoinsPanelController _controller;

		public override void InstallBindings() {
			Container.Bind<CoinsPanelController>().ToSingleInstance(_controller);
		}
	}
}
