/*
 * Zenject signal carrying a destroy node and the group type damaging it.
 */
using Zenject;

namespace Game_Legacy.Damage.Signals
{
    public class DamageNodeSignal : Signal<DamageNodeSignal, DestroyNode, DestroyGroupType>
    {
    }
}
