/*
 * Palette item with a level and a colour, used for bombs and spirits.
 */
using Game;

namespace DevTools.Game.Panels
{
    public class LevelableAndColorableItem : LevelableItem
    {
        public ItemColor Color;
    }
}
