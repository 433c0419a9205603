/*
 * On SceneInitialized, tells the arrow controller to play any arrow move it has queued.
 * MetaworldArrowController adds this subscription.
 */
using Map;
using Scenes.Events;

namespace Metaworld.EventHandlers
{
	public class TryToMoveArrowWhenMapSceneInitialized : IEventHandler<SceneInitialized>
	{
		private readonly IArrowController _arrowController;

		public TryToMoveArrowWhenMapSceneInitialized(IArrowController arrowController)
		{
			_arrowController = arrowController;
		}
		
		public void Handle(SceneInitialized eventMessage)
		{
			_arrowController.TryToMoveArrow();
		}
	}
}
