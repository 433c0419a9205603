/*
 * Zenject signal type that carries a single ItemColor value.
 */
using Scenes.Match3.Items;
using Zenject;

namespace Game_Legacy.Mechanics.Signals
{
    public class SpiritCollectedTileSignal : Signal<SpiritCollectedTileSignal, ItemColor>
    { }
}
