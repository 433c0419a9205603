/*
 * Wires the menu scene's container: the container as its own instantiator, the event subscription
 * and publishing services, the auto-bound types, the menu controller under all its interfaces, and
 * the MenuView and Camera found in the scene.
 */
using Mitaro.TreasureHunters.GPG.Achievements;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Menu
{
	using Events;
	
	public class MenuInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Rebind<IInstantiator>().ToSingleInstance(Container);
			Container.BindAllInterfacesToSingle<EventSubscriptions>();
			Container.BindAllInterfacesToSingle<EventPublisher>();
			
			Container.Install<AutoBindInstaller>();

			Container.BindAllInterfacesToSingle<MenuController>();
			Container.Bind<MenuView>().ToInstance(Finder.Find<MenuView>());
			Container.Bind<Camera>().ToSingleInstance(Finder.Find<Camera>());
		}
	}
}
