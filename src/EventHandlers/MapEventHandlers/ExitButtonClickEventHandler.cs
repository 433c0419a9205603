/*
 * Handles ExitButtonClickEvent by asking the scenes controller to load the menu scene, with no
 * confirmation or state check first.
 */
using Events.MapEvents;
using Scenes;

namespace EventHandlers.MapEventHandlers
{
	public class ExitButtonClickEventHandler : IEventHandler<ExitButtonClickEvent>
	{
		private readonly IScenesController _scenesController;

		public ExitButtonClickEventHandler(IScenesController scenesController)
		{
			_scenesController = scenesController;
		}

		public void Handle(ExitButtonClickEvent eventMessage)
		{
			_scenesController.LoadScene(SceneId.Menu);
		}
	}
}
