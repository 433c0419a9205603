/*
 * A Zenject signal that AnimatedTaskItem fires each time a flight starts; Trigger is the injected
 * side that fires it.
 */
using JetBrains.Annotations;
using Zenject.Commands;

namespace Game.Task.Signals
{
    [PublicAPI]
    public class AnimatedTaskItemStartedSignal : Signal
    {
        [PublicAPI]
        public class Trigger : TriggerBase
        {
        }
    }
}
