/*
 * Signal that carries the clicked CellModel, with a nested trigger type used to raise it.
 */
using Zenject.Commands;

namespace Digger.Control.Signals
{
	public class CellClickedSignal: Signal<CellModel>
	{
		public class Trigger: TriggerBase
		{
		}
	}
}
