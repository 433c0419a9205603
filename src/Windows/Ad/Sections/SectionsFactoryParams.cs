/*
 * Carries the advertisement requester that SectionsFactory switches on to pick which Ad section
 * prefab to load.
 */
using Utils.Factories;

namespace Windows.Ad.Sections
{
    public class SectionsFactoryParams : IFactoryParams
    {
        public readonly Advertisement.AdvertisementRequester AdvertisementRequester;

        public SectionsFactoryParams(Advertisement.AdvertisementRequester advertisementRequester)
        {
            AdvertisementRequester = advertisementRequester;
        }
    }
}
