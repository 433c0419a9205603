using UnityEngine;
using Zenject;

namespace DevTools.Game
{
	/// <summary>
	/// Installer that binds nothing.
	/// </summary>
	public class DevToolsInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{

		}
	}
}
