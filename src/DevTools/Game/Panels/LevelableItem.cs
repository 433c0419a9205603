/*
 * Palette item carrying the level for plates, skulls, chests, chains, spheres and clovers.
 */
namespace DevTools.Game.Panels
{
    public class LevelableItem : Item
    {
        public int Level;
    }
}
