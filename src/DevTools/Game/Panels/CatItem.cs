/*
 * Palette item carrying the cat type used when placing a cat.
 */
using Game;

namespace DevTools.Game.Panels
{
    public class CatItem : Item
    {
        public CatType CatType;
    }
}
