using UnityEngine;
using Zenject;

namespace DevTools.Digger
{
	/// <summary>
	/// Binds the cameras the developer panels draw with.
	/// </summary>
	public class DevToolsInstaller: MonoInstaller
	{
		[SerializeField] private Camera _camera;
		[SerializeField] private tk2dCamera _tk2dCamera;

		public override void InstallBindings()
		{
			Container.Bind<Camera>().ToSingleInstance(_camera);
			Container.Bind<tk2dCamera>().ToSingleInstance(_tk2dCamera);
		}
	}
}
