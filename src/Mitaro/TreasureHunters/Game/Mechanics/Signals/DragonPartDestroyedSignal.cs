/*
 * Parameterless Zenject signal, declared with its nested Trigger type for firing it.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.Signals
{
    using Zenject.Commands;

    public class DragonPartDestroyedSignal : Signal
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
