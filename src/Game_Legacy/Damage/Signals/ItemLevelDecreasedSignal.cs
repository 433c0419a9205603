/*
 * Parameterless Zenject signal; subscribers receive no data with it.
 */
using Zenject;

namespace Game_Legacy.Damage.Signals
{
    public class ItemLevelDecreasedSignal : Signal<ItemLevelDecreasedSignal>
    {
    }
}
