/*
 * When a booster action finishes, starts a fall pass with no completion callback. FallController
 * registers this handler.
 */
using Digger.Events;

namespace Digger.Fall.EventHandlers
{
	public class StartFalling : IEventHandler<BoosterActionFinished>
	{
		private readonly FallController _fallController;

		public StartFalling(FallController fallController)
		{
			_fallController = fallController;
		}

		public void Handle(BoosterActionFinished eventMessage)
		{
			_fallController.DropItems(null);
		}
	}
}
