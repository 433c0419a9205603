/*
 * Event published on a season slot click, carrying the slot's zero-based season index.
 */
namespace Windows_Legacy.SeasonsList.Events
{
    public class SeasonSlotClicked : IEvent
    {
        public SeasonSlotClicked(int season)
        {
            Season = season;
        }

        public int Season { get; private set; }
    }
}
