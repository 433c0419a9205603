using UnityEngine;
using Zenject;

namespace DevTools.Digger
{
	/// <summary>
	/// Puts the scene's developer panels into the scene when the build's config turns developer mode on.
	/// </summary>
	public class DevToolsInstantiator : MonoBehaviour
	{
		[Inject] private readonly IInstantiator _instantiator;

		[SerializeField] private GameObject _devTools;

		private void Start()
		{
			if (ApplicationInfo.IsDeveloperMode)
			{
				_instantiator.InstantiatePrefab(_devTools);
			}
		}
	}
}
