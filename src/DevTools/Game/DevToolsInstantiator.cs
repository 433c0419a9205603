using UnityEngine;
using Zenject;

namespace DevTools.Game
{
	/// <summary>
	/// Puts the scene's developer panels into the scene when the build's config turns developer mode on. The field
	/// editor's parts find each other through the container, so they are bound before the panels are injected.
	/// </summary>
	public class DevToolsInstantiator : MonoBehaviour
	{
		[Inject] private readonly DiContainer _container;

		[SerializeField] private GameObject _devTools;

		private void Start()
		{
			if (!ApplicationInfo.IsDeveloperMode)
			{
				return;
			}

			var devTools = Instantiate(_devTools);
			_container.Bind<FieldEditor>().ToSingleInstance(devTools.GetComponentInChildren<FieldEditor>(true));
			_container.Bind<ItemsEditor>().ToSingleInstance(devTools.GetComponentInChildren<ItemsEditor>(true));
			_container.Bind<SelectedItem>().ToSingleInstance(devTools.GetComponentInChildren<SelectedItem>(true));
			_container.Bind<Cells>().ToSingleInstance(devTools.GetComponentInChildren<Cells>(true));
			foreach (var behaviour in devTools.GetComponentsInChildren<MonoBehaviour>(true))
			{
				_container.Inject(behaviour);
			}
		}
	}
}
