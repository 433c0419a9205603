/*
 * Payload-free Zenject signal fired by AdvertisementManager first whenever the adapter reports a
 * reward.
 */
using Zenject;

namespace Advertisement.Signals
{
    public class AdHasBeenRewarded : Signal<AdHasBeenRewarded>
    {
    }
}
