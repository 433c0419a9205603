/*
 * Parameterless signal, with its trigger, for a decreased item level.
 */
using Zenject.Commands;

namespace Game.Damage.Signals
{
	public class ItemLevelDecreasedSignal : Signal
	{
		public new class Trigger : TriggerBase
		{
		}
	}
}
