/*
 * Carries the zero-based season number that a SeasonSlot row displays.
 */
namespace Windows.SeasonsList.Slots
{
    public class SeasonSlotData
    {
        public readonly int SeasonNumber;

        public SeasonSlotData(int seasonNumber)
        {
            SeasonNumber = seasonNumber;
        }
    }
}
