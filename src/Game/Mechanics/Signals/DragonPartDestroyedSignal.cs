/*
 * Zenject signal type with no parameters and an empty nested Trigger.
 */
using Zenject.Commands;

namespace Game.Mechanics.Signals
{
    public class DragonPartDestroyedSignal : Signal
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
