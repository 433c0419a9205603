// The game's own code, written from its callers: AdvertisementManager creates the adapter of the
// platform's ad network (AdvertisementConstants.PlatformsAdvertisements) through it.
using Utils.Factories;
using Zenject;

namespace Advertisement.Adapters
{
    public class AdvertisementAdaptersFactoryParams : IFactoryParams
    {
        public readonly AdvertisementId AdvertisementId;

        public AdvertisementAdaptersFactoryParams(AdvertisementId advertisementId)
        {
            AdvertisementId = advertisementId;
        }
    }

    /// <summary>
    /// The AdMob adapter for AdMob, the one without ads for None.
    /// </summary>
    public class AdvertisementAdaptersFactory : Factory<AdvertisementAdapter, AdvertisementAdaptersFactoryParams>
    {
        public AdvertisementAdaptersFactory(DiContainer container) : base(container)
        {
        }

        public override AdvertisementAdapter Create(AdvertisementAdaptersFactoryParams factoryParams = null)
        {
            if (factoryParams.AdvertisementId == AdvertisementId.AdMob)
            {
                return _container.Instantiate<AdMobAdapter>();
            }
            return _container.Instantiate<NoAdvertisementAdapter>();
        }
    }
}
