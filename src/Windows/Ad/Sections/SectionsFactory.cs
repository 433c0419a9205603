/*
 * Creates the Ad window's section for an advertisement requester by mapping the requester to a
 * prefab name, then loading that prefab from resources through the container, which fills the
 * section's injected fields.
 */
using System;
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Windows.Ad.Sections
{
    public class SectionsFactory : Factory<Section, SectionsFactoryParams>
    {
        public SectionsFactory(DiContainer container) : base(container)
        {
        }

        public override Section Create(SectionsFactoryParams factoryParams = null)
        {
            // Null params throw at once instead of failing later in the switch.
            if (factoryParams == null)
                throw new Exception("null param in sections factory");

            // Match3MovesWindow maps to MovesSection and MapButton to CoinsSection; any other
            // requester throws, so a new requester needs both a case here and a prefab under the
            // path below.
            var advertisementRequest = factoryParams.AdvertisementRequester switch
            {
                Advertisement.AdvertisementRequester.Match3MovesWindow => "MovesSection",
                Advertisement.AdvertisementRequester.MapButton => "CoinsSection",
                _ => throw new Exception("cant find implementation for {0}".FormatString(factoryParams.AdvertisementRequester))
            };
           
            var url = "Modules/Windows/Windows/Ad/Sections/" + advertisementRequest;
            return _container.InstantiatePrefabResourceForComponent<Section>(url);
        }
    }
}
