/*
 * Declares two Zenject signals that carry the BaseItem which was clicked or entered, each with its
 * own Trigger type.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Signals
{
    public class TargetableItemClicked : Signal<BaseItem>
    {
        public class Trigger : Signal<BaseItem>.TriggerBase {}
    }

    public class TargetableItemEntered : Signal<BaseItem>
    {
        public class Trigger : Signal<BaseItem>.TriggerBase { }
    }
}
