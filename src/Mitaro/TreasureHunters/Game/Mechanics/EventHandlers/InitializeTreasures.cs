/*
 * Reacts to a FieldInitializedEvent by asking the injected treasure mechanic to set up its
 * treasures, so that setup runs once the field exists.
 */
using Mitaro.TreasureHunters.Game.Game.Events;

namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers
{
	public class InitializeTreasures : IEventHandler<FieldInitializedEvent>
	{
		private readonly ITreasureMechanic _treasureMechanic;

		public InitializeTreasures(ITreasureMechanic treasureMechanic)
		{
			_treasureMechanic = treasureMechanic;
		}

		public void Handle(FieldInitializedEvent eventMessage)
		{
			_treasureMechanic.InitializeTreasures();
		}
	}
}
