/*
 * Event carrying the zero-based index of a level tapped or reached on the map.
 */
namespace Mitaro.TreasureHunters.Metaworld.Events
{
    public class LevelClicked
    {
        public int Level { get; private set; }

        public LevelClicked(int level)
        {
            Level = level;
        }
    }
}
