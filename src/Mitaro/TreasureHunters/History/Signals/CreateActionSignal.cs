/*
 * Signal with an (ActionType, string) payload; its nested Trigger fires it.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.History.Signals
{
    public class CreateActionSignal : Signal<ActionType, string>
    {
        public class Trigger : TriggerBase { }        
    }
}
