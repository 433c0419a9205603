using UnityEngine;
using Zenject;

namespace DevTools.Game
{
	/// <summary>
	/// Binds the camera the developer panels draw with.
	/// </summary>
	public class DevToolsInstaller : MonoInstaller
	{
		[SerializeField] private tk2dCamera _camera;

		public override void InstallBindings()
		{
			Container.Bind<tk2dCamera>().ToSingleInstance(_camera);
		}
	}
}
