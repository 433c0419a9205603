/*
 * Signal fired after the unpause notifications; PauseController gets its Trigger injected.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Pause.Signals
{
    public class OnDataUpdatedAfterSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
