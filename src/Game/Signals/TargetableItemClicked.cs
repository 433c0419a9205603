/*
 * Zenject signal carrying one BaseItem, with an empty nested Trigger type.
 */
using Zenject.Commands;

namespace Game.Signals
{
    public class TargetableItemClicked : Signal<BaseItem>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
