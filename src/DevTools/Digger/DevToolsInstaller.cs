using Zenject;

namespace DevTools.Digger
{
	/// <summary>
	/// Adds no bindings, so it contributes nothing to the container.
	/// </summary>
	public class DevToolsInstaller: MonoInstaller
	{
		public override void InstallBindings()
		{
		}
	}
}
