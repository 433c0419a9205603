/*
 * Scene installer for the metaworld map. It rebinds IInstantiator to this container and gives the
 * scene its own EventSubscriptions and EventPublisher. It also binds the map controller and the
 * scene's MapMover as IMapMover.
 */
using Map.MapMoving;
using UnityEngine;
using Zenject;
using Map;

namespace Metaworld
{
	public class MetaworldMapInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Rebind<IInstantiator>().ToSingleInstance(Container);
			Container.BindAllInterfacesToSingle<EventSubscriptions>();
			Container.BindAllInterfacesToSingle<EventPublisher>();
			Container.BindAllInterfacesToSingle<MetaworldMapController>();
			Container.Bind<IMapMover>().ToSingleInstance(Finder.Find<MapMover>());
		}
	}
}
