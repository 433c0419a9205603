/*
 * Registers the cloud bindings with Zenject. CloudsMovingController is one instance for all its
 * interfaces, so its Initialize and Dispose run with the container. Its concrete type and the
 * scene's CloudsScreen are also bound, so handlers can inject them.
 */
using Mitaro.TreasureHunters.Map.Clouds.EventHandlers;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Clouds
{
	public class CloudsInstaller : MonoInstaller
	{
		[SerializeField] private CloudsScreen _cloudsScreen;

		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<CloudsMovingController>();
			Container.Bind<CloudsMovingController>().ToSingle();
			Container.Bind<CloudsScreen>().ToSingleInstance(_cloudsScreen);
		}
	}
}
