/*
 * Classifies where a checkout began: bank, offer, or other.
 */
namespace Facebook.Analytics
{
    public enum InitiatedCheckoutType
    {
        Bank,
        Offer,
        Other
    }
}
