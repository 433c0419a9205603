/*
 * Palette entry carrying the super type applied to an existing tile.
 */
namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
    public class SuperableItem : Item
    {
        public SuperType SuperType;
    }
}
