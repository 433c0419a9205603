/*
 * Carries the season index of a clicked slot from SeasonSlot to its handlers.
 */
using Feathers.Model;

namespace Windows.SeasonsList.Events
{
    public class SeasonSlotClicked
    {
        public SeasonSlotClicked(int season)
        {
            Season = season;
        }

        public int Season { get; private set; }
    }
}
