/*
 * Wires the metaworld map scene container: the container as its own instantiator, the event
 * subscription and publishing services, the map controller under all its interfaces, and the
 * scene's MapMover as IMapMover.
 */
using Mitaro.TreasureHunters.Map.MapMoving;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld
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
