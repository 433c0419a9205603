/*
 * Signal fired when the application pauses; PauseController gets its Trigger injected.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Pause.Signals
{
    public class OnApplicationPausedSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
