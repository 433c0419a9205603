/*
 * Lists the two moments an ace-in-the-hole offer can start, both tied to the paywall.
 */
namespace RegularOffers.AceInTheHole
{
    public enum AceInTheHoleStartType
    {
        AfterPaywallDefeat,
        AfterClosingPaywallWindow
    }
}
