/*
 * Signal carrying a damaged item, a destroyed flag and a release delay.
 */
using Zenject.Commands;

namespace Game.Damage.Signals
{
	public class ItemDamagedSignal : Signal<BaseItem, bool, float>
	{
		public new class Trigger : TriggerBase
		{
		}
	}
}
