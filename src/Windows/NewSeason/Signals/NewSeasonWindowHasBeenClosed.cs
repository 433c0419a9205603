/*
 * A Zenject signal with no payload, declared by the NewSeason window installer.
 */
using Zenject;

namespace Windows.NewSeason.Signals
{
    public class NewSeasonWindowHasBeenClosed:Signal<NewSeasonWindowHasBeenClosed>
    {
        
    }
}
