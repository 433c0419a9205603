/*
 * Values are explicit in places: Selectable is 3 and Flareable 7, so Targetable is 4, Portable is
 * 12, and no member has 2 or 6.
 */
namespace Game_Legacy
{
    public enum ItemProperty
    {
        Movable,
        Colorable,
        Selectable = 3,
        Targetable,
        Superable,
        Flareable = 7,
        Hintable,
        Mixerable,
        SubstrateBlocker,
        Waveable,
        Portable
    }
}
