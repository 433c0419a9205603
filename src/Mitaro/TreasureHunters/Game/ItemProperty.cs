/*
 * Item property kinds with explicit gaps: Movable 0, Colorable 1, Selectable 3, Targetable 4,
 * Superable 5, Flareable 7, Hintable 8, Mixerable 9, SubstrateBlocker 10; values 2 and 6 have no
 * name.
 */
namespace Mitaro.TreasureHunters.Game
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
    }
}
