using Zenject.Commands;

namespace Game.Field.Signals
{
    /// <summary>
    /// Carries a BaseItem and a bool to whoever handles the task check.
    /// </summary>
    public class CheckTaskSignal : Signal<BaseItem, bool>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
