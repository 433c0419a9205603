/*
 * Signal carrying the target season number, with a trigger type for firing it.
 */
using Zenject.Commands;

namespace Map.MapMoving.Signals
{
    public class MapMoverChangedSeason : Signal<int>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
