/*
 * Carries a season-switch direction: IsNext true moves one season forward, and false moves one
 * back.
 */
namespace Events.MapEvents
{
    public class RequestSeasonChangeEvent
    {
        public bool IsNext { get; private set; }

        public RequestSeasonChangeEvent(bool isNext)
        {
            IsNext = isNext;
        }
    }
}
