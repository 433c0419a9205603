/*
 * Signal carrying a node to damage and its destroy group type.
 */
using Zenject.Commands;

namespace Game.Damage.Signals
{
	public class DamageNodeSignal : Signal<DestroyNode, DestroyGroupType>
	{
		public new class Trigger : TriggerBase
		{
		}
	}
}
