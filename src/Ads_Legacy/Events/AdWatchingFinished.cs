/*
 * Empty event class; a receiver learns only that it was published.
 */
namespace Ads.Events
{
    public class AdWatchingFinished : IEvent
    {
    }
}
