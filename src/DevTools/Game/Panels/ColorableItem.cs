/*
 * Palette item carrying the colour used for tiles, owls and parrots.
 */
using Game;

namespace DevTools.Game.Panels
{
    public class ColorableItem : Item
    {
        public ItemColor Color;
    }
}
