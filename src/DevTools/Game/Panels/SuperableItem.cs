/*
 * Palette item carrying the super type that is put onto an existing tile.
 */
namespace DevTools.Game.Panels
{
    public class SuperableItem : Item
    {
        public global::Game.SuperType SuperType;
    }
}
