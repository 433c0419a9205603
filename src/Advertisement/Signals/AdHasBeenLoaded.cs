/*
 * Payload-free Zenject signal fired by AdvertisementManager when the adapter reports a loaded ad.
 */
using Zenject;

namespace Advertisement.Signals
{
    public class AdHasBeenLoaded : Signal<AdHasBeenLoaded>
    {
    }
}
