/*
 * Zenject signal that AnimatedTaskItem fires through Trigger after starting its tweens.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Task.Signals
{
    public class AnimatedTaskItemStartedSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
