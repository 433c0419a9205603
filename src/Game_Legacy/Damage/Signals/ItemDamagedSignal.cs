/*
 * Signal carrying the damaged item, a destroyed flag and a release delay.
 */
using Zenject;

namespace Game_Legacy.Damage.Signals
{
    public class ItemDamagedSignal : Signal<ItemDamagedSignal, BaseItem, bool, float>
    {
    }
}
