/*
 * When a scene reports it is initialized, sets the loader for that scene and then publishes the
 * scene-changed event, which also clears the loading flag.
 */
using Scenes.Events;

namespace Scenes.EventHandlers
{
	public class ShowSceneWhenInitialized : IEventHandler<SceneInitialized>
	{
		private readonly IScenesController _scenesController;

		public ShowSceneWhenInitialized(IScenesController scenesController)
		{
			_scenesController = scenesController;
		}

		public void Handle(SceneInitialized eventMessage)
		{
			_scenesController.UpdateLoader();
			_scenesController.PublishSceneChangedEvent();
		}
	}
}
