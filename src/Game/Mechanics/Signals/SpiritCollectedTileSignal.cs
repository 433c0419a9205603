/*
 * Signal carrying an ItemColor value, with an empty nested Trigger class.
 */
using Zenject.Commands;

namespace Game.Mechanics.Signals
{
    public class SpiritCollectedTileSignal : Signal<ItemColor>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
