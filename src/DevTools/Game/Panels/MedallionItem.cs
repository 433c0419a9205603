/*
 * Palette item carrying the medallion type used when placing a medallion.
 */
using Game;

namespace DevTools.Game.Panels
{
    public class MedallionItem : Item
    {
        public MedallionType Type;
    }
}
