/*
 * When the metaworld expires, reloads the scene returned by GetCurrentMetaworldSceneId at that
 * moment. Entry mode None means the arrow is placed without animation.
 */
using Metaworld.Events;
using Scenes;

namespace Metaworld.EventHandlers
{
	public class UpdateMetaworldScene : IEventHandler<MetaworldExpired>
	{
		private readonly IScenesController _scenesController;
		private readonly IMetaworldController _metaworldController;

		public UpdateMetaworldScene(IScenesController scenesController, IMetaworldController metaworldController)
		{
			_scenesController = scenesController;
			_metaworldController = metaworldController;
		}

		public void Handle(MetaworldExpired eventMessage)
		{
			_scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), new MetaworldMapParams(MetaworldEntryMode.None));
		}
	}
}
