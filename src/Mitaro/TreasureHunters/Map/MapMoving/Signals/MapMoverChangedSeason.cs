/*
 * A signal carrying a season number, fired through the nested Trigger.
 */
using Zenject;
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Map.MapMoving.Signals
{
    public class MapMoverChangedSeason : Signal<int>
    {
        public class Trigger : TriggerBase{}
    }
}
