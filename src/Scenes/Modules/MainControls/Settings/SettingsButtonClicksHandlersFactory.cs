/*
 * Chooses the settings-button behaviour for the current scene. Match-3 gets a handler that
 * respects the controls lock, while the map, menu and portal scenes share the plain handler.
 */
using Models.Roots.Players.Scenes;
using Utils.Factories;
using Zenject;

namespace Scenes.Modules.MainControls.Settings
{
	public class SettingsButtonClicksHandlersFactory : Factory<IClickHandler, IFactoryParams>
	{
		private readonly ScenesModel _scenesModel;

		public SettingsButtonClicksHandlersFactory(ScenesModel scenesModel, DiContainer container) : base(container)
		{
			_scenesModel = scenesModel;
		}

		public override IClickHandler Create(IFactoryParams factoryParams = null)
		{
			switch ( _scenesModel.CurrentSceneId )
			{
				case SceneId.Match3: return _container.Instantiate<Match3ClickHandler>();
				case SceneId.Map:
				case SceneId.Menu:
				case SceneId.Portal: return _container.Instantiate<StandartClickHandler>();

				// Other scene ids throw. For the cases above, a new handler is created through the
				// container on every call.
				default: throw new System.Exception($"cant create click handler for {_scenesModel.CurrentSceneId}");
			}
		}
	}
}
