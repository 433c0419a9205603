/*
 * Carries the season and level indices of a clicked map level; LevelClickEventHandler reads both
 * to choose what opens.
 */
namespace Events.MapEvents
{
    public class LevelClickEvent
    {
        public int Season { get; private set; }
        public int Level { get; private set; }

        public LevelClickEvent(int season, int level)
        {
            Season = season;
            Level = level;
        }
    }
}
