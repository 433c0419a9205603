/*
 * Empty event that AdWindow publishes after granting coins for a watched ad.
 */
using JetBrains.Annotations;

namespace Windows.Ad.Events
{
    [UsedImplicitly]
    public class UserGetCoinsForAd
    {
    }
}
