// The game's own code, written from its callers: AdvertisementManager picks the ad network of the
// platform it runs on from PlatformsAdvertisements.
using System.Collections.Generic;
using Configs;

namespace Advertisement
{
    /// <summary>
    /// The mobile platforms show AdMob videos; the desktop platform has none.
    /// </summary>
    public static class AdvertisementConstants
    {
        public static readonly Dictionary<Platform, AdvertisementId> PlatformsAdvertisements = new Dictionary<Platform, AdvertisementId>
        {
            { Platform.Android, AdvertisementId.AdMob },
            { Platform.Ios, AdvertisementId.AdMob },
            { Platform.Gameroom, AdvertisementId.None }
        };
    }
}
