/*
 * Where a checkout started: Bank = 0, Offer = 1 or Other = 2.
 */
namespace FBAnalytics
{
    public enum InitiatedCheckoutType
    {
        Bank,
        Offer,
        Other,
    }
}
