/*
 * Zenject signal carrying a destroy node and the group type that damaged it.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Damage.Signals
{
    public class DamageNodeSignal : Signal<DestroyNode, DestroyGroupType>
    {
        public new class Trigger : TriggerBase
        {
        }
    }
}
