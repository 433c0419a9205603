/*
 * Zenject signal carrying an ItemColor; its nested Trigger fires it.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Mechanics.Signals
{
	public class SpiritCollectedTileSignal : Signal<ItemColor>
	{
		public class Trigger : TriggerBase
		{
		}
	}
}
