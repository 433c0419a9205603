/*
 * Parameterless signal, with its own Trigger for firing field changes.
 */
using Zenject.Commands;

namespace Game.Field.Signals
{
    public class FieldChangedSignal : Signal
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
