/*
 * Binds one PopupWindowsController under all its interfaces, including IInitializable, and binds
 * the view as a single instance from the serialized prefab.
 */
using UnityEngine;
using Zenject;

namespace PopupWindows
{
	public class PopupWindowsInstaller : MonoInstaller
	{
		[SerializeField] private PopupWindowsView _view;

		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<PopupWindowsController>();
			Container.Bind<PopupWindowsView>().ToSinglePrefab(_view.gameObject);
		}
	}
}
