/*
 * Zenject signal that carries CellCoords, with a nested Trigger that fires it.
 */
using Zenject.Commands;

namespace Digger.Signals
{
    public class StoneEaterMovedSignal : Signal<CellCoords>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
