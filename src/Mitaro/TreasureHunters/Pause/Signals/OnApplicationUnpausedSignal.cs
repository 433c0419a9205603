/*
 * Signal fired when the application resumes; PauseController gets its Trigger injected.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Pause.Signals
{
    public class OnApplicationUnpausedSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
