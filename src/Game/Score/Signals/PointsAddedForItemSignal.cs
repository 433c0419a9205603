/*
 * Signal carrying the points just awarded and the item that earned them, fired through Trigger.
 */
using Zenject.Commands;

namespace Game.Score.Signals {
    public class PointsAddedForItemSignal : Signal<int, BaseItem> {
        public class Trigger : TriggerBase {}
    }
}
