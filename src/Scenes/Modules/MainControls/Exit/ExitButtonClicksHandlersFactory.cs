/*
 * Picks the exit-button behaviour for the current scene and resolves that handler class through
 * the DI container, so its constructor dependencies are injected. Every Create call builds a new
 * handler, and the factory keeps no handler between calls.
 */
using Configs;
using Match3;
using Match3.Finalizing;
using Models.Roots.Players.Scenes;
using Scenes.Match3.Tasks;
using Utils.Factories;
using Windows;
using Windows.Match3Exit;
using Zenject;

namespace Scenes.Modules.MainControls.Exit
{
	public class ExitButtonClicksHandlersFactory : Factory<IClickHandler, IFactoryParams>
	{
		private readonly ScenesModel _scenesModel;

		public ExitButtonClicksHandlersFactory(DiContainer container, ScenesModel scenesModel) : base(container)
		{
			_scenesModel = scenesModel;
		}

		public override IClickHandler Create(IFactoryParams factoryParams = null)
		{
			switch ( _scenesModel.CurrentSceneId )
			{
				case SceneId.Menu: return _container.Instantiate<MenuClickHandler>();
				case SceneId.Map:
					// On the map, Android and iOS builds go back to the menu scene, and every
					// other platform opens the exit window.
					if ( Config.Platform == Platform.Android || Config.Platform == Platform.Ios ) return _container.Instantiate<MobileMapClickHandler>();
					return _container.Instantiate<GameroomMapClickHandler>();
				case SceneId.Match3: return _container.Instantiate<Match3ClickHandler>();
				case SceneId.Portal: return _container.Instantiate<PortalClickHandler>();

				// Any scene id without a case throws here instead of returning null, so callers
				// never get a null handler.
				default: throw new System.Exception($"cant create click handler for {_scenesModel.CurrentSceneId} scene");
			}
		}
	}
}
