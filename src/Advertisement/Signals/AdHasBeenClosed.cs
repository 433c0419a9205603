/*
 * Payload-free Zenject signal fired by AdvertisementManager from the adapter's close callback.
 */
using Zenject;

namespace Advertisement.Signals
{
    public class AdHasBeenClosed : Signal<AdHasBeenClosed>
    {
    }
}
