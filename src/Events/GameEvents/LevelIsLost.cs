/*
 * Event with no payload, which LevelIsLostHandler uses for last-target analytics.
 */
namespace Events.GameEvents
{
    public class LevelIsLost
    {
        public LevelIsLost()
        {
        }
    }
}
